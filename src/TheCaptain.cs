/*
 * Runs a three-hit boss that flickers for three seconds before its physics, animation and collider
 * switch on. It then hops between six named platforms and paces along each one between fixed
 * offsets from its centre. Landing queues a delayed random jump chosen by platform name, and
 * leaving a platform cancels any pending jump. While the static Controller2D.bossDamaged flag is
 * set, the boss loses a life, freezes, rises to airPos and drops a barrel there after its first
 * two hits, and three seconds later GoDown clears the flag so it falls again. When no lives remain
 * it plays the death sequence and finally shows the key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TheCaptain : MonoBehaviour
{
    /// <summary>
    /// Lets the damaged clip play only once per hit. GoDown arms it again.
    /// </summary>
    bool canPlayClip;
    [SerializeField]
    AudioClip damagedClip;
    [SerializeField]
    AudioClip deathClip;
    [SerializeField]
    AudioClip keyClip;
    [SerializeField]
    GameObject key;
    [SerializeField]
    GameObject soundManager;
    /// <summary>
    /// Holds one flag per platform index. Each landing sets exactly one flag, and all of them are
    /// cleared while airborne. Indices 0 to 5 are read, so this array and platform need at least
    /// six entries.
    /// </summary>
    [SerializeField]
    bool[] onPlatform;
    [SerializeField]
    GameObject[] platform;
    Rigidbody2D rb;
    /// <summary>
    /// Bottom of the boss's box raised by 0.3. It is recomputed every frame to decide which
    /// platforms are solid.
    /// </summary>
    float colliderYMin;
    public bool grounded;
    /// <summary>
    /// Gives the pacing direction on a platform and the side that Jump and JumpHigh push toward.
    /// True means heading for the centre-minus-offset end.
    /// </summary>
    bool left;
    float speed;
    [SerializeField]
    GameObject airPos;
    [SerializeField]
    GameObject feet;
    /// <summary>
    /// Allows only one life to be lost per hit. GoDown arms it again.
    /// </summary>
    bool canHide;
    /// <summary>
    /// Speed of the rise toward airPos. It stays 0 for the first second of a hit, Hide then sets it
    /// to 5, and GoDown resets it to 0.
    /// </summary>
    float upSpeed;
    Animator anim;
    /// <summary>
    /// Starts at 3 and drops by one per hit. The value after the drop picks the barrel, and 0 leads
    /// to the death path.
    /// </summary>
    int life;
    bool isDead;
    /// <summary>
    /// False for the first three seconds. Until then Update only flickers the sprite and collisions
    /// are ignored.
    /// </summary>
    bool canStart;
    [SerializeField]
    GameObject posL, posR;
    [SerializeField]
    Rigidbody2D barrelLeft, barrelRight;
    bool isCreated;

    void Start()
    {    
        canPlayClip = true;
        key.SetActive(false);
        isCreated = false;
        canStart = false;
        isDead = false;
        life = 3;
        upSpeed = 0;
        speed = 2;
        canHide = true;
        left = true;
        anim = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        rb.isKinematic = true;
        anim.enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;
        // The boss starts kinematic with its Animator and collider off, so it neither falls nor
        // takes contacts until CanStart turns them back on.
        StartCoroutine("CanStart");
    }

    IEnumerator CanStart()
    {
        yield return new WaitForSeconds(3);
        canStart = true;
        rb.isKinematic = false;
        anim.enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;
    }

    void Update()
    {
        if(!canStart)
        {
            // Toggling the renderer every frame makes the sprite flicker during the wait. Once
            // started, the next block forces it visible.
            GetComponent<SpriteRenderer>().enabled = !GetComponent<SpriteRenderer>().enabled;
        }
        
        if(canStart)
        {
            GetComponent<SpriteRenderer>().enabled = true;
            if(!Controller2D.bossDamaged)
            {
                anim.SetBool("grounded", grounded);
            }
            anim.SetBool("damaged", Controller2D.bossDamaged);
            // MoveTowards lands exactly on airPos, so this equality fires. isCreated allows one
            // barrel per rise until a Platform landing clears it. Life 2 (after the first hit)
            // drops the left barrel and life 1 (after the second) drops the right.
            if(transform.position == airPos.transform.position && !isCreated)
            {
                // isCreated also stops GoDown from being started again on every frame the boss
                // waits at airPos.
                StartCoroutine("GoDown");
                if(life == 2)
                {
                    Instantiate(barrelLeft, posL.transform.position, Quaternion.identity);
                }
                if(life == 1)
                {
                    Instantiate(barrelRight, posR.transform.position, Quaternion.identity);
                }
                isCreated = true;
            }
            // A platform becomes a trigger while its top is above colliderYMin, so the boss passes
            // up through it, and turns solid once the boss is higher, so it can be landed on.
            // Example: a box bottom at 1.0 gives 1.3, so a platform top at 1.5 is a trigger and
            // one at 1.2 is solid. Index 5 is not switched here.
            colliderYMin = GetComponent<BoxCollider2D>().bounds.min.y + 0.3f;

            if(colliderYMin < platform[0].GetComponent<BoxCollider2D>().bounds.max.y)
            {
                platform[0].GetComponent<BoxCollider2D>().isTrigger = true;
            }
            else
            {
                platform[0].GetComponent<BoxCollider2D>().isTrigger = false;
            }
            if(colliderYMin < platform[1].GetComponent<BoxCollider2D>().bounds.max.y)
            {
                platform[1].GetComponent<BoxCollider2D>().isTrigger = true;
            }
            else
            {
                platform[1].GetComponent<BoxCollider2D>().isTrigger = false;
            }
            if(colliderYMin < platform[2].GetComponent<BoxCollider2D>().bounds.max.y)
            {
                platform[2].GetComponent<BoxCollider2D>().isTrigger = true;
            }
            else
            {
                platform[2].GetComponent<BoxCollider2D>().isTrigger = false;
            }
            if(colliderYMin < platform[3].GetComponent<BoxCollider2D>().bounds.max.y)
            {
                platform[3].GetComponent<BoxCollider2D>().isTrigger = true;
            }
            else
            {
                platform[3].GetComponent<BoxCollider2D>().isTrigger = false;
            }
            if(colliderYMin < platform[4].GetComponent<BoxCollider2D>().bounds.max.y)
            {
                platform[4].GetComponent<BoxCollider2D>().isTrigger = true;
            }
            else
            {
                platform[4].GetComponent<BoxCollider2D>().isTrigger = false;
            }

            if(grounded)
            {
                if(left)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                }
                else if(!left)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
                // Each platform block paces the boss between centre minus and centre plus an
                // offset at speed units per second, keeping its y. MoveTowards stops exactly on
                // the end point, so the equality test then flips left. Example: with centre x 4,
                // offset 0.75 and speed 2, the boss walks to 3.25, turns, then walks to 4.75.
                // Platform 0 uses 0.3 on its left end.
                if(onPlatform[0])
                {            
                    
                    if(left)
                    {
                        transform.position = Vector3.MoveTowards( transform.position, new Vector3(platform[0].GetComponent<BoxCollider2D>().bounds.center.x - 0.3f, transform.position.y), speed * Time.deltaTime);
                    }
                    else if(!left)
                    {
                        transform.position = Vector3.MoveTowards( transform.position, new Vector3(platform[0].GetComponent<BoxCollider2D>().bounds.center.x + 0.75f, transform.position.y), speed * Time.deltaTime);
                    }
                    if (transform.position == new Vector3(platform[0].GetComponent<BoxCollider2D>().bounds.center.x - 0.3f, transform.position.y))
                    {
                        left = false;
                    }
                    else if(transform.position == new Vector3(platform[0].GetComponent<BoxCollider2D>().bounds.center.x + 0.75f, transform.position.y))
                    {
                        left = true;
                    }
                }
                if(onPlatform[1])
                {
                    if(left)
                    {
                        transform.position = Vector3.MoveTowards( transform.position, new Vector3(platform[1].GetComponent<BoxCollider2D>().bounds.center.x - 0.75f, transform.position.y), speed * Time.deltaTime); 
                    }
                    else if(!left)
                    {
                        transform.position = Vector3.MoveTowards( transform.position, new Vector3(platform[1].GetComponent<BoxCollider2D>().bounds.center.x + 0.75f, transform.position.y), speed * Time.deltaTime);
                    }
                    if (transform.position == new Vector3(platform[1].GetComponent<BoxCollider2D>().bounds.center.x - 0.75f, transform.position.y))
                    {
                        left = false;
                    }
                    else if(transform.position == new Vector3(platform[1].GetComponent<BoxCollider2D>().bounds.center.x + 0.75f, transform.position.y))
                    {
                        left = true;
                    }                
                }
                // Platform 2 mirrors platform 0: its right end is only 0.3 from the centre.
                if(onPlatform[2])
                {
                    if(left)
                    {
                        transform.position = Vector3.MoveTowards( transform.position, new Vector3(platform[2].GetComponent<BoxCollider2D>().bounds.center.x - 0.75f, transform.position.y), speed * Time.deltaTime); 
                    }
                    else if(!left)
                    {
                        transform.position = Vector3.MoveTowards( transform.position, new Vector3(platform[2].GetComponent<BoxCollider2D>().bounds.center.x + 0.3f, transform.position.y), speed * Time.deltaTime);
                    }
                    if (transform.position == new Vector3(platform[2].GetComponent<BoxCollider2D>().bounds.center.x - 0.75f, transform.position.y))
                    {
                        left = false;
                    }
                    else if(transform.position == new Vector3(platform[2].GetComponent<BoxCollider2D>().bounds.center.x + 0.3f, transform.position.y))
                    {
                        left = true;
                    }               
                }
                if(onPlatform[3])
                {
                    if(left)
                    {
                        transform.position = Vector3.MoveTowards( transform.position, new Vector3(platform[3].GetComponent<BoxCollider2D>().bounds.center.x - 0.75f, transform.position.y), speed * Time.deltaTime); 
                    }
                    else if(!left)
                    {
                        transform.position = Vector3.MoveTowards( transform.position, new Vector3(platform[3].GetComponent<BoxCollider2D>().bounds.center.x + 0.75f, transform.position.y), speed * Time.deltaTime);
                    }
                    if (transform.position == new Vector3(platform[3].GetComponent<BoxCollider2D>().bounds.center.x - 0.75f, transform.position.y))
                    {
                        left = false;
                    }
                    else if(transform.position == new Vector3(platform[3].GetComponent<BoxCollider2D>().bounds.center.x + 0.75f, transform.position.y))
                    {
                        left = true;
                    }            
                }
                if(onPlatform[4])
                {
                    if(left)
                    {
                        transform.position = Vector3.MoveTowards( transform.position, new Vector3(platform[4].GetComponent<BoxCollider2D>().bounds.center.x - 0.75f, transform.position.y), speed * Time.deltaTime); 
                    }
                    else if(!left)
                    {
                        transform.position = Vector3.MoveTowards( transform.position, new Vector3(platform[4].GetComponent<BoxCollider2D>().bounds.center.x + 0.75f, transform.position.y), speed * Time.deltaTime);
                    }
                    if (transform.position == new Vector3(platform[4].GetComponent<BoxCollider2D>().bounds.center.x - 0.75f, transform.position.y))
                    {
                        left = false;
                    }
                    else if(transform.position == new Vector3(platform[4].GetComponent<BoxCollider2D>().bounds.center.x + 0.75f, transform.position.y))
                    {
                        left = true;
                    }    
                }
                // Platform 5 uses 2.7 offsets and is never turned into a trigger above, so it is
                // always solid.
                if(onPlatform[5])
                {
                    if(left)
                    {
                        transform.position = Vector3.MoveTowards( transform.position, new Vector3(platform[5].GetComponent<BoxCollider2D>().bounds.center.x - 2.7f, transform.position.y), speed * Time.deltaTime); 
                    }
                    else if(!left)
                    {
                        transform.position = Vector3.MoveTowards( transform.position, new Vector3(platform[5].GetComponent<BoxCollider2D>().bounds.center.x + 2.7f, transform.position.y), speed * Time.deltaTime);
                    }
                    if (transform.position == new Vector3(platform[5].GetComponent<BoxCollider2D>().bounds.center.x - 2.7f, transform.position.y))
                    {
                        left = false;
                    }
                    else if(transform.position == new Vector3(platform[5].GetComponent<BoxCollider2D>().bounds.center.x + 2.7f, transform.position.y))
                    {
                        left = true;
                    }

                    
                }
            }
            else if(!grounded)
            {
                // In the air, facing follows horizontal velocity, and zero velocity keeps the last
                // scale. Clearing every flag stops pacing until the next landing sets one.
                if(rb.velocity.x < 0)
                {
                    transform.localScale = new Vector3(1, 1, 1);
                }
                else if(rb.velocity.x > 0)
                {
                    transform.localScale = new Vector3(-1, 1, 1);
                }
                for (int i = 0; i < onPlatform.Length; i++)
                {
                    onPlatform[i] = false;
                }
            }
            // While the flag stays set, this runs every frame. The life test comes before the
            // decrement, so on the first frame of the third hit (life 1) the rise branch still
            // runs. Only the next frame, with life 0, starts the death path.
            if(Controller2D.bossDamaged)
            {
                if(canPlayClip)
                {
                    GetComponent<AudioSource>().PlayOneShot(damagedClip);
                    canPlayClip = false;
                }
                // Turning off the collider and zeroing speed stop contacts and pacing until GoDown
                // restores both.
                GetComponent<BoxCollider2D>().enabled = false;
                speed = 0;
                if(life > 0)
                {
                    // FreezeAll holds the body against gravity, so only MoveTowards moves it.
                    // Because upSpeed is 0 for the first second, the boss hangs in place before it
                    // rises.
                    rb.constraints = RigidbodyConstraints2D.FreezeAll;
                    transform.position = Vector3.MoveTowards(transform.position, airPos.transform.position, upSpeed * Time.deltaTime);
                }
                else if(life <= 0)
                {
                    Destroy(soundManager);
                    Destroy(feet);
                    anim.SetTrigger("death");
                    // The death branch repeats every frame and sets the trigger each time. isDead
                    // lets the clip and the Death coroutine start only once.
                    if(!isDead)
                    {
                        GetComponent<AudioSource>().PlayOneShot(deathClip);
                        StartCoroutine("Death");
                        isDead = true;
                    }
                }
                // Life goes 3 to 2 on the first hit, 2 to 1 on the second and 1 to 0 on the third.
                if(canHide)
                {
                    life -= 1;  
                    StartCoroutine("Hide");   
                    canHide = false;
                }
                // Jumps queued by the last landing are cancelled so none fires during the hit.
                StopCoroutine("Jump");
                StopCoroutine("JumpLeft");
                StopCoroutine("JumpRight");
                StopCoroutine("JumpHigh");
            }
        }
    }

    IEnumerator GoDown()
    {
        // Three seconds after the boss reaches airPos, this ends the hit. It clears the shared
        // flag, re-arms the clip, the life loss and the collider, restores speed 2, and frees all
        // but rotation so gravity brings the boss down onto a platform.
        yield return new WaitForSeconds(3);
        Controller2D.bossDamaged = false;
        canPlayClip = true;
        GetComponent<BoxCollider2D>().enabled = true;
        speed = 2;
        canHide = true;
        upSpeed = 0;
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    IEnumerator Death()
    {
        // Two seconds in, this releases the FreezeAll set during the final hit and pushes the body
        // up with a force of 300. It shows the key with its clip 3.5 seconds later.
        yield return new WaitForSeconds(2);
        rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        rb.AddForce(new Vector2(0, 300));
        yield return new WaitForSeconds(3.5f);
        key.SetActive(true);
        GetComponent<AudioSource>().PlayOneShot(keyClip);

    }

    IEnumerator Hide()
    {
        yield return new WaitForSeconds(1);
        upSpeed = 5;
    }

    IEnumerator JumpHigh()
    {
        // Random.Range with int arguments excludes its maximum, so each jump waits 1 or 2 seconds.
        // JumpHigh always uses an upward force of 350, and its horizontal sign follows left.
        yield return new WaitForSeconds(UnityEngine.Random.Range(1, 3));
        if(left)
        {
            rb.AddForce(new Vector2(UnityEngine.Random.Range(-75, -100), 350));
        }
        else if(!left)
        {
            rb.AddForce(new Vector2(UnityEngine.Random.Range(75, 100), 350));    
        }
    }

    IEnumerator Jump()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(1, 3));
        if(left)
        {
            // The upward force is an int from 200 to 299. The horizontal sign follows left.
            rb.AddForce(new Vector2(UnityEngine.Random.Range(-75, -100), UnityEngine.Random.Range(200, 300)));
        }
        else if(!left)
        {
            rb.AddForce(new Vector2(UnityEngine.Random.Range(75, 100), UnityEngine.Random.Range(200, 300)));    
        }
    }

    /// <summary>
    /// Unlike Jump, these two push a fixed way regardless of left. ground2 starts JumpLeft and
    /// ground0 starts JumpRight.
    /// </summary>
    IEnumerator JumpLeft()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(1, 3));
        rb.AddForce(new Vector2(UnityEngine.Random.Range(-50, -100), UnityEngine.Random.Range(200, 300)));    
    }

    IEnumerator JumpRight()
    {
        yield return new WaitForSeconds(UnityEngine.Random.Range(1, 3));
        rb.AddForce(new Vector2(UnityEngine.Random.Range(50, 100), UnityEngine.Random.Range(200, 300)));    
    }

    void OnCollisionEnter2D(Collision2D other)
    {
        if(canStart)
        {
            // The names ground0 to ground5 map to platform indices 0 to 5 and pick the jump. The
            // Platform tag test is separate, so a named platform also needs that tag to set
            // grounded.
            if(other.gameObject.name == "ground0")
            {
                StartCoroutine("JumpRight");
                onPlatform[0] = true;
                onPlatform[1] = false;
                onPlatform[2] = false;
                onPlatform[3] = false;
                onPlatform[4] = false;
                onPlatform[5] = false;
            }
            if(other.gameObject.name == "ground1")
            {
                StartCoroutine("Jump");
                onPlatform[0] = false;
                onPlatform[1] = true;
                onPlatform[2] = false;
                onPlatform[3] = false;
                onPlatform[4] = false;
                onPlatform[5] = false;
            }
            if(other.gameObject.name == "ground2")
            {
                StartCoroutine("JumpLeft");
                onPlatform[0] = false;
                onPlatform[1] = false;
                onPlatform[2] = true;
                onPlatform[3] = false;
                onPlatform[4] = false;
                onPlatform[5] = false;
            }
            if(other.gameObject.name == "ground3")
            {
                StartCoroutine("Jump");
                onPlatform[0] = false;
                onPlatform[1] = false;
                onPlatform[2] = false;
                onPlatform[3] = true;
                onPlatform[4] = false;
                onPlatform[5] = false;
            }
            if(other.gameObject.name == "ground4")
            {
                StartCoroutine("Jump");
                onPlatform[0] = false;
                onPlatform[1] = false;
                onPlatform[2] = false;
                onPlatform[3] = false;
                onPlatform[4] = true;
                onPlatform[5] = false;
            }
            if(other.gameObject.name == "ground5")
            {
                StartCoroutine("JumpHigh");
                onPlatform[0] = false;
                onPlatform[1] = false;
                onPlatform[2] = false;
                onPlatform[3] = false;
                onPlatform[4] = false;
                onPlatform[5] = true;
            }
            if(other.gameObject.tag == "Platform")
            {
                // Clearing isCreated on landing allows the barrel drop again on the next rise to
                // airPos.
                isCreated = false;
                grounded = true;
            }                
        }       
    }

    void OnCollisionExit2D(Collision2D other)
    {
        // Stopping the jumps on leaving a platform keeps a delayed jump from firing in mid-air.
        // The next landing queues a new one.
        if(other.gameObject.tag == "Platform")
        {
            grounded = false;
            StopCoroutine("Jump");
            StopCoroutine("JumpLeft");
            StopCoroutine("JumpRight");
            StopCoroutine("JumpHigh");
        }
    }
}
