using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Drops a chandelier on the player and breaks it on the floor. It stays kinematic until a 3-unit
/// downward ray finds the player. Update then turns on physics with double gravity.
/// OnCollisionEnter2D plays the break sound and animation on contact with Ground and removes the
/// object after 0.3 s.
/// </summary>
public class Chandelier : MonoBehaviour
{
    bool playerFound;
    [SerializeField] AudioClip breakClip;
    

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Rigidbody2D>().isKinematic = true;
    }

    // Update is called once per frame
    void Update()
    {
        int mask = LayerMask.GetMask("Player");
        // The ray starts 0.55 units left of the pivot, so the drop depends on where the player
        // stands under that point.
        playerFound = Physics2D.Raycast(new Vector3(transform.position.x - 0.55f, transform.position.y), -transform.up, 3f, mask);

        if (playerFound)
        {
            GetComponent<Rigidbody2D>().isKinematic = false;
            GetComponent<Rigidbody2D>().gravityScale = 2;
        }


    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (other.gameObject.tag == "Ground")
        {
            GetComponent<AudioSource>().PlayOneShot(breakClip);

            GetComponent<Animator>().SetTrigger("break");

            // Turning off the collider and freezing the body keeps the debris from hitting
            // anything during the 0.3 s break animation.
            GetComponent<BoxCollider2D>().enabled = false;

            GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;

            Destroy(gameObject, 0.3f);
        }
    }
}
