/*
 * Runs a boss that blinks with its collider off for four seconds, then loops through the waypoints
 * in pos, with move flagging which one is the current target. Each frame it marks a reached
 * waypoint done and flags the next, steps toward the flagged one, then sets the animation tied to
 * the waypoint it stands on; at pos[2] and pos[7] it stops and throws one anvil. Hits arrive
 * through Controller2D.bossDamaged: the first two stun it, and the third kills it, launches it
 * upward and reveals the key.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skater : MonoBehaviour
{
    //Ingresar la key y e efecto cuando muere
    [SerializeField] GameObject key;
    [SerializeField] GameObject soundManager;
    [SerializeField] AudioClip deathClip;
    [SerializeField] AudioClip damagedClip;
    [SerializeField] AudioClip keyClip;

    //variable de velocidad
    private float speed = 4;

    //posiciones de donde s emueve el boss
    [SerializeField] GameObject[] pos;

    //si se esta moviendo a las siguientes posiciones
    [SerializeField] bool[] move;

    //Animaciones
    Animator anim;

    //Me cambie su sprite cuando lo dañan
    [SerializeField] Sprite damagedSprite;
    SpriteRenderer renderer;

    // Vida del patinor
    int life;

    bool canStart;

    //Rigidbody de anvils
    [SerializeField] Rigidbody2D anvilRight;
    [SerializeField] Rigidbody2D anvilLeft;
    /// <summary>
    /// Set when an anvil spawns at a throw stop, so only one is created while the boss waits there.
    /// </summary>
    bool isCreated;

    bool dead;

    // Start is called before the first frame update
    void Start()
    {
        key.SetActive(false);
        dead = false;
        isCreated = false;
        canStart = false;
        life = 3;

        //No me puede dañar
        GetComponent<BoxCollider2D>().enabled = false;

        renderer = GetComponent<SpriteRenderer>();

        anim = GetComponent<Animator>();

        // Flagging pos[0] sends the boss toward the first waypoint as soon as canStart turns true.
        move[0] = true;

        StartCoroutine("StartGame");
    }

    IEnumerator StartGame()
    {
        yield return new WaitForSeconds(4f);
        canStart = true;
        GetComponent<BoxCollider2D>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        //Parpadear en el inicio
        if (!canStart)
        {
            // Toggling every frame blinks the sprite at the frame rate until StartGame sets
            // canStart.
            renderer.enabled = !renderer.enabled;
        }

        if (canStart)
        {
            renderer.enabled = true;

            //Si esta en su punto inicial se mueve al primer punto
            if (transform.position == pos[9].transform.position)
            {
                // Reaching pos[9] leaves no next index to flag, so flagging pos[0] here restarts
                // the loop; pos therefore needs at least ten entries.
                move[0] = true;
            }

            //Posiciones en las que esta num
            for (int i = 0; i < pos.Length; i++)
            {
                //Depende cual posicion este, la siguiente se activa
                if (transform.position == pos[i].transform.position)
                {
                    // For example, arriving at pos[3] clears move[3] and flags move[4], so the
                    // next frame steps toward pos[4]; move and pos must have the same length
                    // because each loop indexes the other array.
                    move[i] = false;
                    if (i + 1 < pos.Length)
                    {
                        move[i + 1] = true;
                    }

                }
            }


            //Mueve el objeto con la posicion en la que este el array
            for (int j = 0; j < move.Length; j++)
            {
                if (move[j])
                {

                    // The step is speed times frame time, so at speed 4 and 60 frames per second
                    // the boss covers about 0.067 units per frame.
                    transform.position = Vector3.MoveTowards(transform.position, pos[j].transform.position, speed * Time.deltaTime);
                }
            }


            //Condiciones que se asignan cuando llega a una posición
            if (transform.position == pos[0].transform.position)
            {
                anim.SetTrigger("rise");
            }

            else if (transform.position == pos[1].transform.position)
            {
                anim.SetTrigger("climb");
            }

            else if (transform.position == pos[2].transform.position)
            {

                // Speed 0 holds the boss on pos[2] until AfterThrow restores 4 after 0.35 seconds.
                speed = 0;

                // While the animator is already in SkaterThrow, neither the trigger nor another
                // AfterThrow is started.
                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("SkaterThrow"))
                {
                    anim.SetTrigger("throw");
                    StartCoroutine("AfterThrow");
                }

                // isCreated allows one anvil per throw stop; it is cleared at pos[4] and pos[9].
                if (!isCreated)
                {
                    Instantiate(anvilRight, transform.position, Quaternion.identity);
                    isCreated = true;
                }

            }

            else if (transform.position == pos[3].transform.position)
            {

                //Rotar el boss
                transform.localScale = new Vector3(1, 1, 1);

                anim.SetTrigger("descend");

            }

            else if (transform.position == pos[4].transform.position)
            {
                isCreated = false;
                transform.localScale = new Vector3(-1, 1, 1);
                anim.SetTrigger("idle");

            }

            else if (transform.position == pos[5].transform.position)
            {
                anim.SetTrigger("rise");
            }

            else if (transform.position == pos[6].transform.position)
            {
                anim.SetTrigger("climb");
            }

            else if (transform.position == pos[7].transform.position)
            {

                speed = 0;

                if (!anim.GetCurrentAnimatorStateInfo(0).IsName("SkaterThrow"))
                {
                    anim.SetTrigger("throw");
                    StartCoroutine("AfterThrow2");
                }


                if (!isCreated)
                {
                    Instantiate(anvilLeft, transform.position, Quaternion.identity);
                    isCreated = true;
                }
            }

            else if (transform.position == pos[8].transform.position)
            {
                //Rotar el boss

                transform.localScale = new Vector3(-1, 1, 1);

                anim.SetTrigger("descend");

            }

            else if (transform.position == pos[9].transform.position)
            {

                isCreated = false;

                transform.localScale = new Vector3(1, 1, 1);

                anim.SetTrigger("idle");
            }

            // The flag is set outside this class and cleared below after one life is taken, so
            // each raised flag costs exactly one life.
            if (Controller2D.bossDamaged)
            {
                GetComponent<AudioSource>().PlayOneShot(damagedClip);
                // life starts at 3: going from 3 to 2 and from 2 to 1 stuns the boss, and going
                // from 1 to 0 kills it.
                life = life - 1;

                if (life > 0)
                {
                    // With the animator off the damaged sprite stays shown, and the disabled
                    // collider blocks further hits until OutState restores both after one second.
                    anim.enabled = false;

                    renderer.sprite = damagedSprite;

                    speed = 0;

                    GetComponent<BoxCollider2D>().enabled = false;

                    StartCoroutine("OutState");
                }

                else if (life <= 0)
                {
                    Destroy(soundManager);

                    anim.SetTrigger("death");

                    //Detener triggers de aquí
                    GetComponent<BoxCollider2D>().enabled = false;

                    speed = 0;

                    // dead keeps the death clip and Jump from starting again on any later hit.
                    if (!dead)
                    {
                        GetComponent<AudioSource>().PlayOneShot(deathClip);
                        StartCoroutine("Jump");
                        dead = true;
                    }
                }

                Controller2D.bossDamaged = false;
            }

          
        }


    }

    IEnumerator Jump()
    {
        yield return new WaitForSeconds(3);

        // After three seconds the animator is turned off and the constraints released, so the
        // upward force of 300 moves the body; 2.5 seconds later the key appears.
        anim.enabled = false;
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
        GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 300));
        yield return new WaitForSeconds(2.5f);

       
        key.SetActive(true);
        GetComponent<AudioSource>().PlayOneShot(keyClip);
    }

    IEnumerator OutState()
    {
        yield return new WaitForSeconds(1);

        anim.enabled = true;
        speed = 4;
        GetComponent<BoxCollider2D>().enabled = true;
    }

    IEnumerator AfterThrow()
    {
        yield return new WaitForSeconds(0.35f);
        speed = 4;
        anim.SetTrigger("climb");
        // A y scale of -1 flips the sprite vertically for the climb after the throw; AfterThrow2
        // does the same facing the other way.
        transform.localScale = new Vector3(1, -1, 1);
    }

    IEnumerator AfterThrow2()
    {
        yield return new WaitForSeconds(0.35f);
        speed = 4;
        anim.SetTrigger("climb");
        transform.localScale = new Vector3(-1, -1, 1);
    }
}
