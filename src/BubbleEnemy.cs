/*
 * Launches a bubble upward, then lets it sink slowly while drifting side to side, and pops it a
 * few seconds later. Start applies an upward force of 300 under normal gravity. Once the bubble
 * falls, Update cuts gravity, moves it sideways and arms the pop timer once. SetFalse and SetTrue
 * flip the drift direction, and Destroy freezes the bubble, shows the pop sprite and removes the
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BubbleEnemy : MonoBehaviour
{
    bool moveLeft;
    float speed;
    Rigidbody2D rb;
    bool canDestroy;

    [SerializeField] Sprite pop;

    // Start is called before the first frame update
    void Start()
    {
        canDestroy = true;
        rb = GetComponent<Rigidbody2D>();
        speed = 0.5f;
        moveLeft = true;
        rb.gravityScale = 1;
        rb.AddForce(new Vector2(0, 300));
    }

    // Update is called once per frame
    void Update()
    {
        // A negative y velocity means the bubble has passed the top of its arc, so the slow drift
        // starts there.
        if (rb.velocity.y < 0)
        {
            rb.gravityScale = 0.02f;

            // A flip coroutine starts on every frame. Each one checks the flag before changing it,
            // so only the first to finish takes effect, and the drift reverses about every 0.3 s.
            if (moveLeft)
            {
                StartCoroutine("SetFalse");
                // The target is always one unit away, so the bubble moves at exactly speed: 0.5
                // units per second.
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x - 1, transform.position.y), speed * Time.deltaTime);

            }

            else if (!moveLeft)
            {
                StartCoroutine("SetTrue");
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x + 1, transform.position.y), speed * Time.deltaTime);
            }

            if (canDestroy)
            {
                StartCoroutine("Destroy");
                canDestroy = false;
            }
        }
    }

    /// <summary>
    /// The pop runs 3 s after the descent starts. The collider is off for the last 0.5 s while the
    /// pop sprite shows.
    /// </summary>
    IEnumerator Destroy()
    {
        yield return new WaitForSeconds(3f);

        rb.constraints = RigidbodyConstraints2D.FreezeAll;
        speed = 0;
        GetComponent<SpriteRenderer>().sprite = pop;
        GetComponent<BoxCollider2D>().enabled = false;

        yield return new WaitForSeconds(0.5f);

        Destroy(gameObject);
    }

    IEnumerator SetFalse()
    {
        yield return new WaitForSeconds(0.3f);

        if (moveLeft)
            moveLeft = false;
    }

    IEnumerator SetTrue()
    {
        yield return new WaitForSeconds(0.3f);

        if (!moveLeft)
            moveLeft = true;
    }
}
