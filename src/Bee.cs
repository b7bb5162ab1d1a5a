/*
 * Chases the object tagged Player at 1 unit per second, looking it up again every frame. It flips
 * its x scale to face the player and stops moving while the Animator is in EnemyDeath.
 */
using UnityEngine;

public class Bee : MonoBehaviour
{
    GameObject target;
    float speed = 1;

    void Start()
    {
        
    }

    void Update()
    {
        target = GameObject.FindGameObjectWithTag("Player");

        transform.position = Vector3.MoveTowards(transform.position, target.transform.position, speed * Time.deltaTime);

        if(transform.position.x < target.transform.position.x)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }

        if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            speed = 0;
        }
    }
}
