/*
 * Bounces a barrel off platforms: each hit on an object tagged Platform plays the hit clip, counts
 * the hit and pushes the barrel up and sideways; from the third hit on, Update destroys the feet
 * object.
 */
using UnityEngine;

public class Barrel : MonoBehaviour
{
    Rigidbody2D rb;

    int collisionCount;

    [SerializeField] GameObject feet;

    public bool right;

    [SerializeField] AudioClip hitClip;

    // Start is called before the first frame update
    void Start()
    {
        collisionCount = 0;
        rb = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if(collisionCount >= 3)
        {
            Destroy(feet);
        }
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if(other.gameObject.tag == "Platform")
        {
            GetComponent<AudioSource>().PlayOneShot(hitClip);

            collisionCount++;

            // The push opposes the flag: right gives (-100, 150), otherwise (100, 150).
            if (right)
            {
                rb.AddForce(new Vector2(-100, 150));
            }

            else if (!right)
            {
                rb.AddForce(new Vector2(100, 150));
            }
        }
    }
}
