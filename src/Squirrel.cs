/*
 * Moves an enemy around a loop of waypoints at 2 units per second and rotates it to match the
 * direction of the current leg. It stops moving once its animator enters EnemyDeath.
 */
using UnityEngine;

public class Squirrel : MonoBehaviour
{
    [SerializeField]
    private Transform[] target;

    int current;

    float speed = 2.0f;

    void Start()
    {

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

        // The leg into waypoint 0 comes from the last waypoint.
        int previous = (current + target.Length - 1) % target.Length;
        // previous equals current only when there is a single waypoint, and then there is no leg
        // to face along.
        if (previous != current)
        {
            // Downward legs give 90 degrees, upward legs -90, leftward legs 0 and rightward legs
            // 180. A leg that changes both x and y is judged by y alone, and a leg between
            // identical points leaves the rotation unchanged.
            if (target[current].position.y < target[previous].position.y)
            {
                transform.rotation = Quaternion.Euler(0, 0, 90);
            }
            else if (target[current].position.y == target[previous].position.y && target[current].position.x < target[previous].position.x)
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            else if (target[current].position.y > target[previous].position.y)
            {
                transform.rotation = Quaternion.Euler(0, 0, -90);
            }
            else if (target[current].position.y == target[previous].position.y && target[current].position.x > target[previous].position.x)
            {
                transform.rotation = Quaternion.Euler(0, 0, 180);
            }
        }

        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            speed = 0;
        }

    }
}
