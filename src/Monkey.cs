/*
 * Spawned minion that caps its leftward speed at 1 and requests its own destruction with a 5
 * second delay. It adds one to the shared static killCount the first time its animator is in
 * EnemyDeath. Once the count reaches 8, every monkey is removed after 0.3 s.
 */
using UnityEngine;

public class Monkey : MonoBehaviour
{
    bool grounded;
    Rigidbody2D rb;

    public static int killCount;

    bool canCount;

    void Start()
    {
        canCount = true;
        rb = GetComponent<Rigidbody2D>();
    }

    void Update()
    {
        GetComponent<Animator>().SetBool("grounded", grounded);

        // Only leftward speed is limited; rightward velocity is left unchanged.
        if (rb.velocity.x < -1)
        {
            rb.velocity = new Vector3(-1, rb.velocity.y);
        }

        Destroy(this.gameObject, 5);

        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            rb.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;

            // canCount ensures each monkey is counted once, even though the death state lasts
            // several frames.
            if (canCount)
            {
                killCount++;
                canCount = false;
            }
        }

        if(killCount == 8)
        {
            Destroy(this.gameObject, 0.3f);
        }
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
