using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;


/// <summary>
/// Runs the boss, which pops up at one of two spots, can be hit only during one frame of its
/// showing animation, and dies after three hits. Start resets the static flags and, after 3 s, sets
/// canStart. The boss spawners and punch scripts read canStart, life and isDead directly. Each time
/// shuffle is set, Update moves the boss to a random spot and starts Cycle. Update also turns on
/// the collider only while the hittable sprite shows. When Controller2D.bossDamaged is raised,
/// Update subtracts life, clears the flag and plays the hit or death animation.
/// </summary>
public class Max : MonoBehaviour
{
    [SerializeField] GameObject soundManager;
    [SerializeField] AudioClip damaged;
    [SerializeField] AudioClip death;

    [SerializeField] GameObject[] pos;

    bool shuffle;
    Animator anim;

    public static int life;
    public static bool canStart;

    bool canBeDamaged;
    public static bool isDead;
    bool canPlay;

    // Start is called before the first frame update
    void Start()
    {
        canPlay = true;

        isDead = false;
        canBeDamaged = true;
        canStart = false;
        // These statics are reset in Start because they keep their values between scene loads.
        life = 3;
        anim = GetComponent<Animator>();
        GetComponent<BoxCollider2D>().enabled = false;
        shuffle = true;
        StartCoroutine("StartGame");
    }

    IEnumerator StartGame()
    {
        yield return new WaitForSeconds(3f);

        canStart = true;

    }

    // Update is called once per frame
    private void Update()
    {
        if (canStart)
        {
            // The Transparent sprite shows between appearances, and seeing it lets the boss take
            // damage again.
            if (GetComponent<SpriteRenderer>().sprite.name == "Transparent" )
                canBeDamaged = true;

            if (shuffle)
            {
                // The integer Random.Range excludes the upper bound, so only pos[0] and pos[1] are
                // used.
                transform.position = pos[Random.Range(0,2)].transform.position;
                StartCoroutine("Cycle");
                shuffle = false;
            }

            // The hit box exists only on the Max_3 frame and only if no hit has landed this
            // appearance.
            if (GetComponent<SpriteRenderer>().sprite.name == "Max_3" && canBeDamaged)
                GetComponent<BoxCollider2D>().enabled = true;

            else
                GetComponent<BoxCollider2D>().enabled = false;

            if (Controller2D.bossDamaged)
            {
                GetComponent<AudioSource>().PlayOneShot(damaged);

                // The sound plays and the flag clears on every report, but life drops only once
                // per vulnerable window. Three windows with hits take life from 3 to 0.
                if (canBeDamaged)
                {
                    life -= 1;
                    canBeDamaged = false;

                }
                

                if (life > 0)
                { 
                    
                    anim.SetTrigger("damaged");

                }
                    
                else if (life <= 0)
                {
                    Destroy(soundManager);

                    isDead = true;

                    // Stopping Cycle means shuffle is never set again, so the boss stays put for
                    // its death animation.
                    StopCoroutine("Cycle");

                    anim.SetTrigger("death");

                    
                }
                    
                Controller2D.bossDamaged = false;

            }
        }

        if (isDead && canPlay)
        {
            GetComponent<AudioSource>().PlayOneShot(death);
            canPlay = false;
        }

    }


    IEnumerator Cycle()
    {
        yield return new WaitForSeconds(2f);
        anim.SetBool("showing", true);

        yield return new WaitForSeconds(2.5f);

        // One full appearance takes 2 + 2.5 + 1 = 5.5 s. If the damaged animation is playing, it
        // runs 1 s longer, 6.5 s.
        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("MaxDamaged"))
        {
            anim.SetBool("showing", false);

        }

        else if (anim.GetCurrentAnimatorStateInfo(0).IsName("MaxDamaged"))
        {
            yield return new WaitForSeconds(1f);
            anim.SetBool("showing", false);
        }


        yield return new WaitForSeconds(1);
        shuffle = true;

    }
}
