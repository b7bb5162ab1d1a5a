/*
 * Moves an enemy back and forth between the startPos and endPos markers, and loops it through a
 * hop, a fall and a wall-triggered dig. Update patrols and starts the Jump coroutine once while
 * canMove and canJump are set. Jump later clears canMove, which makes Update zero the speed and
 * arm canCollide. A "Wall" collision then hides ground, and Undrill restores ground and gravity
 * and re-arms canMove and canJump. This restarts the cycle. When the "EnemyDeath" state plays, the
 * body turns kinematic and its collider is switched off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Crab1 : MonoBehaviour
{
    [SerializeField] private GameObject startPos;
    [SerializeField] private GameObject endPos;
    [SerializeField] private GameObject ground;
    private bool moveRight;
    private float speed;
    /// <summary>
    /// When false, Update sets speed to 0 and arms canCollide; it is cleared by Jump and set again
    /// only by Undrill.
    /// </summary>
    private bool canMove;
    /// <summary>
    /// Cleared as soon as Jump starts so only one Jump coroutine runs at a time; only Undrill sets
    /// it back.
    /// </summary>
    private bool canJump;
    private Rigidbody2D rb;
    private Animator anim;
    /// <summary>
    /// Only true while canMove is false, so walls touched during normal patrol are ignored.
    /// </summary>
    private bool canCollide;

    private void Start() {
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        speed = 1f;
        moveRight = true;
        canMove = true;
        canJump = true;
        canCollide = false;
    }

    private void Update() {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath")) {
            rb.isKinematic = true;
            GetComponent<BoxCollider2D>().enabled = false;
            canMove = false;
        }

        // Rising picks "jump", falling faster than 3.5 units per second picks "drill", and "idle"
        // needs exactly zero vertical speed while canMove is set.
        if (rb.velocity.y > 0) {
            anim.SetTrigger("jump");
        } else if (rb.velocity.y < -3.5f) {
            anim.SetTrigger("drill");
        } else if (rb.velocity.y == 0 && canMove) {
            anim.SetTrigger("idle");
        }

        if (moveRight) {
            transform.localScale = new Vector3(1f, 1f, 1f);
            // MoveTowards never overshoots, so the last step lands exactly on the marker and the
            // equality checks below can flip direction.
            transform.position = Vector3.MoveTowards(transform.position, endPos.transform.position, speed * Time.deltaTime);
        } else if (!moveRight) {
            transform.localScale = new Vector3(-1f, 1f, 1f);
            transform.position = Vector3.MoveTowards(transform.position, startPos.transform.position, speed * Time.deltaTime);
        }

        if (transform.position == endPos.transform.position) {
            moveRight = false;
        } else if (transform.position == startPos.transform.position) {
            moveRight = true;
        }

        if (canMove) {
            speed = 1f;
            if (canJump) {
                StartCoroutine("Jump");
                canJump = false;
            }
        } else if (!canMove) {
            speed = 0f;
            canCollide = true;
        }
    }

    private IEnumerator Jump() {
        // Waits a random 1 to 3 seconds of patrol before leaving the ground.
        yield return new WaitForSeconds(Random.Range(1f, 3f));
        canMove = false;
        rb.gravityScale = 1f;
        rb.AddForce(new Vector2(0f, 400f));
        yield return new WaitForSeconds(1f);
    }

    private void OnCollisionEnter2D(Collision2D other) {
        if (other.gameObject.tag == "Wall" && canCollide) {
            ground.SetActive(false);
            // Low gravity slows the sink through the hidden ground during the one-second wait in
            // Undrill.
            rb.gravityScale = 0.2f;
            StartCoroutine("Undrill");
        }
    }

    private IEnumerator Undrill() {
        yield return new WaitForSeconds(1f);
        rb.gravityScale = 1f;
        rb.AddForce(new Vector2(0f, 400f));
        yield return new WaitForSeconds(0.5f);
        ground.SetActive(true);
        canCollide = false;
        canMove = true;
        canJump = true;
    }
}
