/*
 * Boss encounter driven by a repeating jump cycle and the shared Monkey.killCount. After a 2.5 s
 * start delay, whenever the boss is grounded it runs Cycle: a roar, two jumps with force 350, then
 * a 5 s pause before the cycle can repeat. Each Platform landing after the delay plays a shake
 * sound, spawns a monkey and shakes the camera for 1.5 s. The kill count releases platforms at 2,
 * 4, 6 and 8; at 8 the boss dies and the key appears 5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Harambe : MonoBehaviour
{
    [SerializeField]
    AudioClip shakeClip;

    [SerializeField]
    AudioClip deathClip;

    [SerializeField]
    AudioClip keyClip;

    [SerializeField]
    GameObject key;

    [SerializeField]
    GameObject soundManager;

    Rigidbody2D rb;
    Animator anim;
    bool canStart;
    bool cyclePlayed;
    bool grounded;

    [SerializeField]
    GameObject cam;

    [SerializeField]
    GameObject monkey;

    [SerializeField]
    GameObject[] monkeyPos;

    bool camShake;
    bool camUp;
    float camPosY;

    [SerializeField]
    GameObject[] platform;

    bool canJump;

    void Start()
    {
        key.SetActive(false);

        canJump = true;

        // It is reset here because the static count would otherwise carry over from an earlier
        // load of the scene.
        Monkey.killCount = 0;

        // This is the baseline the shake oscillates around and the height the camera snaps back to
        // when it is not shaking.
        camPosY = cam.transform.position.y;

        camShake = false;
        camUp = true;

        cyclePlayed = false;

        canStart = false;

        rb = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();

        StartCoroutine("CanStart");
    }

    IEnumerator CanStart()
    {
        yield return new WaitForSeconds(2.5f);
        canStart = true;
    }

    void Update()
    {
        if (canStart && grounded && !cyclePlayed)
        {
            StartCoroutine("Cycle");
            cyclePlayed = true;
        }

        // The camera moves toward camPosY plus or minus 0.05 at 4 units per second. It reverses
        // only on exactly reaching an end, so each 0.1 unit leg takes 0.025 s.
        if (camShake)
        {
            if (camUp)
            {
                cam.transform.position = Vector3.MoveTowards(cam.transform.position, new Vector3(cam.transform.position.x, camPosY + 0.05f, cam.transform.position.z), 4 * Time.deltaTime);
            }
            else if (!camUp)
            {
                cam.transform.position = Vector3.MoveTowards(cam.transform.position, new Vector3(cam.transform.position.x, camPosY - 0.05f, cam.transform.position.z), 4 * Time.deltaTime);
            }

            if (cam.transform.position == new Vector3(cam.transform.position.x, camPosY + 0.05f, cam.transform.position.z))
            {
                camUp = false;
            }
            else if (cam.transform.position == new Vector3(cam.transform.position.x, camPosY - 0.05f, cam.transform.position.z))
            {
                camUp = true;
            }
        }
        else
        {
            cam.transform.position = new Vector3(cam.transform.position.x, camPosY, cam.transform.position.z);
        }

        // Each of these branches reapplies its settings every frame for as long as the count stays
        // at that value.
        if (Monkey.killCount == 2)
        {
            platform[3].GetComponent<Animator>().enabled = true;
            platform[3].GetComponent<Rigidbody2D>().isKinematic = false;
        }

        if (Monkey.killCount == 4)
        {
            platform[2].GetComponent<Animator>().enabled = true;
            platform[2].GetComponent<Rigidbody2D>().isKinematic = false;
        }

        if (Monkey.killCount == 6)
        {
            platform[0].GetComponent<Animator>().enabled = true;
            platform[0].GetComponent<Rigidbody2D>().isKinematic = false;
        }

        if (Monkey.killCount == 8)
        {
            platform[1].GetComponent<Animator>().enabled = true;
            platform[1].GetComponent<Rigidbody2D>().isKinematic = false;

            StopCoroutine("Cycle");
            StopCoroutine("StopShake");
            camShake = false;
            anim.SetTrigger("death");

            // canJump makes the death sound, the sound manager's removal, the key timer and the
            // upward force of 250 happen once, even though this branch runs every frame.
            if (canJump)
            {
                GetComponent<AudioSource>().PlayOneShot(deathClip);
                Destroy(soundManager);
                StartCoroutine("KeyActive");
                rb.AddForce(new Vector2(0, 250));
                canJump = false;
            }

        }
    }

    IEnumerator KeyActive()
    {
        yield return new WaitForSeconds(5);
        key.SetActive(true);
        GetComponent<AudioSource>().PlayOneShot(keyClip);
    }

    IEnumerator Cycle()
    {
        yield return new WaitForSeconds(0.5f);

        anim.SetTrigger("roar");
        yield return new WaitForSeconds(1.5f);

        anim.SetTrigger("jump");
        yield return new WaitForSeconds(0.2f);
        rb.AddForce(new Vector2(0, 350));
        yield return new WaitForSeconds(2.5f);

        anim.SetTrigger("jump");
        yield return new WaitForSeconds(0.2f);
        rb.AddForce(new Vector2(0, 350));

        yield return new WaitForSeconds(5);
        cyclePlayed = false;
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Platform")
        {
            if (canStart)
            {
                GetComponent<AudioSource>().PlayOneShot(shakeClip);
                // Random.Range with int arguments excludes the upper bound, so only monkeyPos[0]
                // to monkeyPos[2] are used.
                Instantiate(monkey, monkeyPos[Random.Range(0, 3)].transform.position, Quaternion.identity);
                camShake = true;
                StartCoroutine("StopShake");
                anim.SetTrigger("land");
            }
            // grounded is set on every Platform contact, including contacts before the delay ends,
            // so Cycle can begin as soon as canStart turns true.
            grounded = true;
        }
    }

    IEnumerator StopShake()
    {
        yield return new WaitForSeconds(1.5f);
        camShake = false;
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "Platform")
        {
            grounded = false;
        }
    }
}
