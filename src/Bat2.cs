/*
 * Holds a bat still until a Player-layer collider comes within 2.5 units. It then flies the bat
 * through a serialized waypoint cycle at speed 3, plays its clip once and sets the fly trigger.
 * The bat destroys itself on reaching waypoint index 8, and its speed stays 0 while the Animator
 * is in EnemyDeath.
 */
using UnityEngine;

public class Bat2 : MonoBehaviour
{
    [SerializeField]
    Transform[] target;
    float speed;
    int current;
    bool playerFound;
    [SerializeField]
    AudioClip batClip;
    bool canPlay;

    void Start()
    {
        canPlay = true;
        playerFound = false;
        speed = 0;
    }

    void Update()
    {
        int layerMask = LayerMask.GetMask("Player");
        Collider2D player = Physics2D.OverlapCircle(transform.position, 2.5f, layerMask);
        if(player)
        {
            // Nothing in this class clears playerFound, so once the player has been inside the
            // circle the bat keeps flying after the player leaves.
            playerFound = true;
        }
        if (transform.position != target[current].transform.position)
        {
            transform.position = Vector3.MoveTowards(transform.position, target[current].position, speed * Time.deltaTime);
        }
        else
        {
            current = (current + 1) % target.Length;
        }

        if(playerFound)
        {
            if(!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
            {
                speed = 3;
                // canPlay limits the clip to the first frame of flight. The fly trigger is still
                // set every frame.
                if(canPlay)
                {
                    GetComponent<AudioSource>().PlayOneShot(batClip);
                    canPlay = false;
                }
                GetComponent<Animator>().SetTrigger("fly");
            }
            else
            {
                speed = 0;
            }
        }
        else
        {
            speed = 0;
        }

        if(transform.position == target[8].position)
        {
            Destroy(gameObject);
        }
    }
}
