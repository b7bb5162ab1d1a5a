using UnityEngine;

/// <summary>
/// Drops a hound onto the player, then sends it running left. It hangs kinematic until a 10-unit
/// downward ray finds the player. Once it touches Ground it moves left at 10 units per second.
/// Touching a Border disables its collider and removes its first child.
/// </summary>
public class Hound : MonoBehaviour
{
    Rigidbody2D rb;
    [SerializeField] float offSet;
    bool grounded;
    bool playerFound;
    float speed;

    // Start is called before the first frame update
    void Start()
    {
        speed = 10;
        rb = GetComponent<Rigidbody2D>();
        rb.isKinematic = true;
        grounded = false;
    }

    // Update is called once per frame
    void Update()
    {
        int mask = LayerMask.GetMask("Player");

        // The ray starts offSet units left of the pivot, so offSet sets how far ahead of the hound
        // the player must be.
        playerFound = Physics2D.Raycast(new Vector2(transform.position.x - offSet, transform.position.y), -transform.up, 10f, mask);

        Debug.DrawRay(new Vector2(transform.position.x - offSet, transform.position.y), -transform.up, Color.red);

        if (playerFound)
        {
            rb.isKinematic = false;
            rb.gravityScale = 2;
        }

        if (grounded)
        {
            // The target is always one unit left, so the hound moves at exactly speed per second.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x - 1, transform.position.y), speed * Time.deltaTime);

        }

        // Zero speed plus frozen constraints hold the hound still for the whole death animation.
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            speed = 0;
            rb.constraints = RigidbodyConstraints2D.FreezeAll;
        }

        GetComponent<Animator>().SetBool("grounded", grounded);
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            grounded = true;
        }

        if (other.gameObject.tag == "Border")
        {
            GetComponent<BoxCollider2D>().enabled = false;
            // Only the first child is destroyed. The hound object stays, with no collider, so it
            // can fall away.
            Destroy(transform.GetChild(0).gameObject);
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
