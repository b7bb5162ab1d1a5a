/*
 * Enemy that hops up on start and, after touching Ground, runs along a waypoint list, removing its
 * parent object when it reaches waypoint 11. Start places it behind other sprites and delays
 * gravity by 0.3 s. The first Update applies an upward force of 300 and raises its sorting order
 * after 0.4 s. Once it is grounded, physics position is frozen and MoveTowards alone moves it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GirlDog : MonoBehaviour {
    Rigidbody2D rb;

    bool grounded;

    [SerializeField]
    private Transform[] target;

    [SerializeField]
    private GameObject parent;

    int current;

    bool canJump;

    float speed = 4.0f;


    void Start()
    {
        canJump = true;
        grounded = false;
        rb = GetComponent<Rigidbody2D>();
        GetComponent<SpriteRenderer>().sortingOrder = -1;

        StartCoroutine("Gravity");
    }

    IEnumerator Gravity()
    {
        yield return new WaitForSeconds(0.3f);
        rb.gravityScale = 2;
    }

    IEnumerator Order()
    {
        yield return new WaitForSeconds(0.4f);
        GetComponent<SpriteRenderer>().sortingOrder = 4;
    }

    void Update()
    {
        if (canJump)
        {
            StartCoroutine("Order");
            rb.AddForce(new Vector2(0, 300));
            canJump = false;
        }

        if (grounded)
        {
            rb.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;

            if (transform.position != target[current].transform.position)
            {
                transform.position = Vector3.MoveTowards(transform.position, target[current].position, speed * Time.deltaTime);
            }
            else
            {
                // This wraps to waypoint 0 after the last one. target needs at least 12 entries
                // for the index-11 check below.
                current = (current + 1) % target.Length;
            }
        }

        if (transform.position == target[11].transform.position)
        {
            Destroy(parent);
        }

        // Setting speed to 0 stops waypoint movement while the death animation plays.
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            speed = 0;
        }

    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            grounded = true;
            GetComponent<Animator>().SetTrigger("run");
        }
    }
}
