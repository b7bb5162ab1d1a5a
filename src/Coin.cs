using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Throws a coin up and sideways and tells the spawner when the coin has been collected. Start sets
/// a diagonal velocity and keeps the collider off for 1.5 s. Update watches the animator for the
/// collected state.
/// </summary>
public class Coin : MonoBehaviour
{
    Rigidbody2D rb;
    [SerializeField] bool right;
    [SerializeField] AudioClip coinClip;
    bool restart;

    // Start is called before the first frame update
    void Start()
    {
        restart = false;
        GetComponent<BoxCollider2D>().enabled = false;
        rb = GetComponent<Rigidbody2D>();

        if (!right)
        {
            // Both components are 1.5, so the coin leaves at 45 degrees, to the left unless right
            // is set.
            rb.velocity = new Vector3(-1.5f, 1.5f);
        }

        else if (right)
        {
            rb.velocity = new Vector3(1.5f, 1.5f);
        }

        StartCoroutine("Enable");
    }

    IEnumerator Enable()
    {
        yield return new WaitForSeconds(1.5f);

        GetComponent<BoxCollider2D>().enabled = true;

    }

    void Update()
    {


        // Reaching the CoinDeath state counts as collection. The restart guard makes the sound
        // play once and clears CoinSpawn.isCreated once, which lets the spawner start the next
        // coin.
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("CoinDeath"))
        {
            rb.constraints = RigidbodyConstraints2D.FreezeAll;

            if (!restart)
            {
                GetComponent<AudioSource>().PlayOneShot(coinClip);
                CoinSpawn.isCreated = false;
                restart = true;
            }
        }

        // Coins still in play are removed once the boss's life reaches zero.
        if (Max.life <= 0)
        {
            Destroy(gameObject);
        }

    }
}
