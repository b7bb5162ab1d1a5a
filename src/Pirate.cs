/*
 * Walks between the x coordinates of two markers while keeping its own height. Only the markers'
 * horizontal placement matters. The "EnemyDeath" animator state stops movement by zeroing speed.
 */
using UnityEngine;

public class Pirate : MonoBehaviour
{
    [SerializeField] private GameObject startPos;
    [SerializeField] private GameObject endPos;
    private float speed;
    private bool left;

    private void Start() {
        speed = 1.5f;
        left = true;
    }

    private void Update() {
        if (left) {
            transform.localScale = new Vector3(1f, 1f, 1f);
            // The two-argument Vector3 constructor sets z to 0, so the target also pulls z toward
            // 0.
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(endPos.transform.position.x, transform.position.y), speed * Time.deltaTime);
        } else if (!left) {
            transform.localScale = new Vector3(-1f, 1f, 1f);
            transform.position = Vector3.MoveTowards(transform.position, new Vector3(startPos.transform.position.x, transform.position.y), speed * Time.deltaTime);
        }

        // Comparing x alone lets the turn happen even if the marker sits at a different height.
        if (transform.position.x == startPos.transform.position.x) {
            left = true;
        } else if (transform.position.x == endPos.transform.position.x) {
            left = false;
        }

        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath")) {
            speed = 0f;
        }
    }
}
