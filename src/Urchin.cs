/*
 * Moves an urchin around a serialized waypoint cycle at 1.5 units per second. It snaps the
 * urchin's z rotation when it sits exactly on certain waypoints, using a separate angle table for
 * each of the urchin1, urchin2 and urchin3 flags.
 */
using UnityEngine;

public class Urchin : MonoBehaviour
{
    float speed = 1.5f;
    [SerializeField]
    Transform[] target;
    int current;
    public bool urchin1, urchin2, urchin3;

    void Update()
    {
        // MoveTowards lands exactly on each waypoint. The rotation checks below therefore see that
        // exact position on the arrival frame, and again on the next frame, when the index
        // advances without moving.
        if (transform.position != target[current].transform.position)
        {
            transform.position = Vector3.MoveTowards(transform.position, target[current].position, speed * Time.deltaTime);
        }
        else
        {
            current = (current + 1) % target.Length;
        }
        
        // urchin1 reads indices 0, 1, 3 and 4, so its array needs at least five entries. At index
        // 2 it keeps the previous rotation. Reaching target[1] turns it to -90 degrees, target[3]
        // or target[0] to 0, and target[4] to 90.
        if(urchin1)
        {
            if(transform.position == target[1].position)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, -90f);
            }
            else if(transform.position == target[3].position || transform.position == target[0].position)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            }
            else if(transform.position == target[4].position)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, 90f);
            }
        }
        // urchin2 and urchin3 share one table: -90, 180, 90 and 0 degrees at indices 0 to 3, one
        // quarter turn per waypoint. If several flags are set, the later block wins, because each
        // one assigns the rotation.
        if(urchin2)
        {
            if(transform.position == target[0].position)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, -90f);
            }
            else if(transform.position == target[1].position)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, 180f);
            }
            else if(transform.position == target[2].position)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, 90f);
            }
            else if(transform.position == target[3].position)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            }
        }
        if(urchin3)
        {
            if(transform.position == target[0].position)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, -90f);
            }
            else if(transform.position == target[1].position)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, 180f);
            }
            else if(transform.position == target[2].position)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, 90f);
            }
            else if(transform.position == target[3].position)
            {
                transform.rotation = Quaternion.Euler(0f, 0f, 0f);
            }
        }
    }
}
