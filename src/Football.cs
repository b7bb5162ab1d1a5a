using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes an enemy hop back and forth across the ground. Each landing on Ground starts a delayed
/// jump in the current direction. Leaving the ground reverses the direction for the next landing,
/// and the animator gets the grounded flag. Update stops pending jumps and freezes the body once
/// the death animation plays.
/// </summary>
public class Football : MonoBehaviour
{
    Rigidbody2D rb;
    bool jumpLeft;
    bool grounded;
    Animator anim;

    [SerializeField] float xJump;
    [SerializeField] float yJump;

    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        jumpLeft = true;
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        anim.SetBool("grounded", grounded);

        if (anim.GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
            // Named stops work here because both coroutines were started by name.
            StopCoroutine("Left");
            StopCoroutine("Right");
        }

    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            // The jump fires 1.5 s after landing, so the enemy pauses on the ground between hops.
            if (jumpLeft)
            {
                StartCoroutine("Left");
            }

            else if (!jumpLeft)
            {
                StartCoroutine("Right");
            }

            grounded = true;

        }
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            grounded = false;

            // The flip happens on takeoff, so the next landing starts a jump the other way. The
            // enemy alternates left, right, left.
            if (jumpLeft)
                jumpLeft = false;

            else if (!jumpLeft)
                jumpLeft = true;

        }
    }

    IEnumerator Left()
    {
        yield return new WaitForSeconds(1.5f);
        transform.localScale = new Vector3(1, 1, 1);
        // The force is applied once, so xJump and yJump set the impulse of each hop. The scale
        // flip turns the sprite to face the direction of travel.
        rb.AddForce(new Vector2(-xJump, yJump));

    }

    IEnumerator Right()
    {
        yield return new WaitForSeconds(1.5f);
        transform.localScale = new Vector3(-1, 1, 1);
        rb.AddForce(new Vector2(xJump, yJump));
    }
}
