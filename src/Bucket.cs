/*
 * Moves a projectile in a straight line toward where the Player-tagged object stood when it
 * spawned, flips it to face that side, and requests its destruction with a 3 second delay.
 */
using UnityEngine;

public class Bucket : MonoBehaviour
{
    Vector3 normalizeDir;
    GameObject target;

    public float speed;

    void Start()
    {
        target = GameObject.FindGameObjectWithTag("Player");
        normalizeDir = (target.transform.position - transform.position).normalized;

        if (target.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
        else
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
    }

    void Update()
    {
        transform.position += normalizeDir * speed * Time.deltaTime; 
        Destroy(this.gameObject, 3);
    }
}
