/*
 * Boss fight built around a moving column and three hits of life. The column sways between
 * columnLeft and columnRight until FreezeColumn stops it after 3, 4 or 5 seconds. It then slows
 * toward columnMid, and while it moves the wolf is placed at a random entry among pos[0] to
 * pos[3]. Once the column is at columnMid the wolf drops, then runs toward the player's side.
 * Falling below y -5 restarts the sway. Hits come from the static Controller2D.bossDamaged flag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Wolf : MonoBehaviour
{
    [SerializeField]
    private GameObject column;

    [SerializeField]
    private GameObject columnLeft;

    [SerializeField]
    private GameObject columnMid;

    [SerializeField]
    private GameObject columnRight;

    bool columnMoveLeft;
    bool columnMove;
    bool stopColumn;
    float columnSpeed;

    [Header("Boss Settings")]
    [SerializeField]
    private GameObject[] pos;

    Rigidbody2D rb;
    Animator anim;

    bool grounded;
    bool runLeft;
    float speed;

    /// <summary>
    /// These are the hits remaining, and each new raise of Controller2D.bossDamaged removes one.
    /// </summary>
    int life;

    bool canDamaged;
    bool isDead;

    bool canReset;
    bool canJump;

    [SerializeField]
    private GameObject feet;

    [SerializeField]
    private GameObject key;

    [SerializeField]
    GameObject soundManager;

    [SerializeField]
    AudioClip damagedClip;

    [SerializeField]
    AudioClip deathClip;

    [SerializeField]
    AudioClip keyClip;

    void Start()
    {
        key.SetActive(false);
        canJump = true;

        canReset = true;

        isDead = false;
        canDamaged = true;
        life = 3;

        anim = GetComponent<Animator>();

        rb = GetComponent<Rigidbody2D>();

        columnMoveLeft = true;
        columnMove = true;
        stopColumn = false;

        speed = 5;
    }

    void Update()
    {  
        if (!isDead)
        {
            if (columnMove)
            {
                if (!stopColumn)
                {
                    // stopColumn keeps the sway phase to one FreezeColumn timer; the reset after a
                    // fall clears it so the next sway starts a new timer.
                    StartCoroutine("FreezeColumn");
                    stopColumn = true;
                }

                columnSpeed = 6;

                if (columnMoveLeft)
                {
                    column.transform.position = Vector3.MoveTowards(column.transform.position, columnLeft.transform.position, columnSpeed * Time.deltaTime);
                }
                else if (!columnMoveLeft)
                {
                    column.transform.position = Vector3.MoveTowards(column.transform.position, columnRight.transform.position, columnSpeed * Time.deltaTime);
                }

                if (column.transform.position == columnLeft.transform.position)
                {
                    columnMoveLeft = false;
                }
                else if (column.transform.position == columnRight.transform.position)
                {
                    columnMoveLeft = true;
                }
            }
            else if (!columnMove)
            {
                // columnSpeed drops by 4 per second, from 6 to about 2 in roughly 1 second, and
                // stops being lowered once it is no longer above 2.
                if (columnSpeed > 2)
                {
                    columnSpeed -= 4 * Time.deltaTime;
                }
                column.transform.position = Vector3.MoveTowards(column.transform.position, columnMid.transform.position, columnSpeed * Time.deltaTime);
            }

            GameObject player = GameObject.FindGameObjectWithTag("Player");

            // While the column travels to the middle, the wolf is moved to a random spot every
            // frame, so it ends up at the pick made on the last frame before the column arrives.
            // canReset is armed again here for the next fall.
            if (column.transform.position != columnMid.transform.position && !columnMove)
            {
                canReset = true;
                transform.position = pos[Random.Range(0, 4)].transform.position;
            }

            // The run direction is chosen only while the wolf is airborne with the column at the
            // middle, so it stays fixed after landing. A player at exactly the wolf's x keeps the
            // previous direction. Freezing only x lets the wolf drop straight down.
            if (column.transform.position == columnMid.transform.position && !grounded)
            {
                if (player.transform.position.x < transform.position.x)
                {
                    runLeft = true;
                }
                else if (player.transform.position.x > transform.position.x)
                {
                    runLeft = false;
                }

                rb.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
            }
            else
            {
                rb.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
            }

            if (grounded)
            {
                if (runLeft)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                    // Each frame steps toward a point 1 unit ahead, which gives speed times
                    // deltaTime of movement, or 5 units per second.
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x - 1, transform.position.y), speed * Time.deltaTime);
                }
                else if (!runLeft)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x + 1, transform.position.y), speed * Time.deltaTime);
                }
            }

            anim.SetBool("grounded", grounded);

            // canReset lets a fall below -5 restart the sway only once until the next teleport
            // arms it again.
            if (transform.position.y < -5 && canReset)
            {
                columnMoveLeft = true;
                columnMove = true;
                stopColumn = false;

                canReset = false;
            }
        }

        if (!isDead)
        {
            // While the flag is set, the wolf stops, loses its collider and shows the damaged
            // animation. canDamaged makes each raise of the flag cost one life, and ExitDamage
            // clears the flag after 1 s.
            if (Controller2D.bossDamaged)
            {
                speed = 0;
                GetComponent<BoxCollider2D>().enabled = false;
                anim.SetBool("damaged", true);

                if (canDamaged)
                {
                    GetComponent<AudioSource>().PlayOneShot(damagedClip);
                    life = life - 1;
                    StartCoroutine("ExitDamage");
                    canDamaged = false;
                }
            }
            else if (!Controller2D.bossDamaged)
            {
                speed = 5;
                Controller2D.bossDamaged = false;
                GetComponent<BoxCollider2D>().enabled = true;
                anim.SetBool("damaged", false);

                canDamaged = true;
            }
        }
        else if (isDead)
        {
            Destroy(soundManager);

            speed = 0;
            GetComponent<BoxCollider2D>();
            rb.constraints = RigidbodyConstraints2D.None;
            anim.SetTrigger("death");

            // canJump limits the death sound, the key timer and the upward force of 300 to the
            // first dead frame; the other statements here run every frame.
            if (canJump)
            {
                GetComponent<AudioSource>().PlayOneShot(deathClip);
                StartCoroutine("KeyActive");
                rb.AddForce(new Vector2(0, 300));
                canJump = false;
            }

            Destroy(feet);
        }

        // This check runs after the damage branch, so the hit that brings life to 0 becomes death
        // handling on the next frame.
        if (life <= 0)
        {
            isDead = true;
        }
    }

    IEnumerator KeyActive()
    {
        yield return new WaitForSeconds(5);
        key.SetActive(true);
        GetComponent<AudioSource>().PlayOneShot(keyClip);
    }

    IEnumerator ExitDamage()
    {
        yield return new WaitForSeconds(1.0f);
        Controller2D.bossDamaged = false;
    }

    IEnumerator FreezeColumn()
    {
        yield return new WaitForSeconds(Random.Range(3, 6));
        columnMove = false;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            grounded = true;
        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            grounded = false;
        }
    }
}
