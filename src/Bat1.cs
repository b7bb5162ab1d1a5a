/*
 * Moves a bat through a cycle of serialized waypoints at 3 units per second. At spawn it faces its
 * parent toward the player and plays a sound. The whole parent object is destroyed when the bat
 * reaches waypoint index 11, and movement stops once the Animator is in EnemyDeath.
 */
using UnityEngine;

public class Bat1 : MonoBehaviour
{  
    float speed = 3;
    [SerializeField]
    Transform[] target;
    int current;
    [SerializeField]
    AudioClip batClip;

    void Start()
    {
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        // Facing is chosen only once at spawn, by flipping the parent's x scale, so the bat does
        // not turn while it flies.
        if (player.transform.position.x < transform.position.x)
        {
            transform.parent.localScale = new Vector3(-1, 1, 1);
        }
        else
        {
            transform.parent.localScale = new Vector3(1, 1, 1);
        }
        GetComponent<AudioSource>().PlayOneShot(batClip);   
    }

    void Update()
    {
        // MoveTowards lands exactly on the waypoint, so this equality holds on arrival. The index
        // then advances, wrapping to 0 after the last entry.
        if (transform.position != target[current].transform.position)
        {
            transform.position = Vector3.MoveTowards(transform.position, target[current].position, speed * Time.deltaTime);
        }
        else
        {
            current = (current + 1) % target.Length;
        }

        if(transform.position == target[11].position)
        {
            Destroy(transform.parent.gameObject);
        }    

        if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            speed = 0;
        }
    }
}
