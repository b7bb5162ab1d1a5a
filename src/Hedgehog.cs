/*
 * Patrols a hedgehog through a serialized waypoint cycle at speed 2 and plays the rolling
 * animation while it moves. At waypoint index 5 it stops and waits two seconds. While stopped, its
 * own BoxCollider2D is on and the rolCol object is hidden; while moving, the reverse holds. Once
 * the Animator is in EnemyDeath it halts and destroys rolCol.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hedgehog : MonoBehaviour
{
    [SerializeField]
    Transform[] target;
    float speed = 2;
    int current;
    [SerializeField]
    GameObject rolCol;
    bool canRoll;

    void Start()
    {
        canRoll = true;
    }

    void Update()
    {
        if (transform.position != target[current].transform.position)
        {
            transform.position = Vector3.MoveTowards(transform.position, target[current].position, speed * Time.deltaTime);
        }
        else
        {
            current = (current + 1) % target.Length;
        }

        if(transform.position == target[5].position)
        {
            GetComponent<Animator>().SetBool("rolling", false);
            speed = 0;
            // canRoll starts the pause only once per arrival. Any frame away from index 5 arms it
            // again.
            if(canRoll)
            {
                StartCoroutine("RollLeft");
                canRoll = false;
            }
        }
        else
        {
            canRoll = true;
            GetComponent<Animator>().SetBool("rolling", true);
        }

        if(!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            // Speed picks which collider is live: 0 means standing, and any other value means
            // rolling.
            if(speed == 0)
            {
                GetComponent<BoxCollider2D>().enabled = true;
                rolCol.SetActive(false);
            }
            else
            {
                GetComponent<BoxCollider2D>().enabled = false;
                rolCol.SetActive(true);
            }
        }
        else
        {
            speed = 0;
            Destroy(rolCol);
        }
    }
    
    IEnumerator RollLeft()
    {
        yield return new WaitForSeconds(2);
        speed = 2;
    }
}
