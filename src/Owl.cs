/*
 * Flying enemy that, once a Player-layer collider comes within 3.5 units, plays a cry once and
 * flies through its waypoints at speed 6. It flips to face the other way at waypoint 6 and removes
 * itself at waypoint 12. Detection latches: playerFound is never cleared, so the flight continues
 * after the player leaves.
 */
using UnityEngine;

public class Owl : MonoBehaviour
{
    [SerializeField]
    private Transform[] target;

    bool playerFound;

    int current;

    float speed = 6.0f;

    [SerializeField]
    private AudioClip owlClip;

    bool canPlay;

    void Start()
    {
        canPlay = true;
    }

    void Update()
    {
        int playerLayer = LayerMask.GetMask("Player");
        Collider2D isPlayerFound = Physics2D.OverlapCircle(transform.position, 3.5f, playerLayer);

        if (isPlayerFound)
        {
            playerFound = true;
        }

        if (playerFound)
        {
            if (canPlay)
            {
                GetComponent<AudioSource>().PlayOneShot(owlClip);
                canPlay = false;
            }

            // The fly trigger is set again on every frame of the flight, not just once.
            GetComponent<Animator>().SetTrigger("fly");

            if (transform.position != target[current].transform.position)
            {
                transform.position = Vector3.MoveTowards(transform.position, target[current].position, speed * Time.deltaTime);
            }
            else
            {
                current = (current + 1) % target.Length;
            }

            // These fixed indices require target to hold at least 13 entries.
            if (transform.position == target[6].transform.position)
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }

            if (transform.position == target[12].transform.position)
            {
                Destroy(this.gameObject);
            }
        }

        // Setting speed to 0 freezes it in place while the death animation plays.
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            speed = 0;
        }
    }
}
