/*
 * Bobs an object between upPos and downPos, rising at 1.5 units per second and sinking at 2. The
 * Animator "falling" bool mirrors the direction each frame. Direction flips on exact arrival,
 * which MoveTowards guarantees because it never overshoots.
 */
using UnityEngine;

public class Jellyfish : MonoBehaviour
{
    [SerializeField] private GameObject upPos;
    [SerializeField] private GameObject downPos;
    private bool up;
    private float speed;

    private void Start() {
        up = true;
    }

    private void Update() {
        // GetComponent runs every frame rather than being cached.
        GetComponent<Animator>().SetBool("falling", !up);

        if (up) {
            speed = 1.5f;
            transform.position = Vector3.MoveTowards(transform.position, upPos.transform.position, speed * Time.deltaTime);
        } else if (!up) {
            speed = 2f;
            transform.position = Vector3.MoveTowards(transform.position, downPos.transform.position, speed * Time.deltaTime);
        }

        if (transform.position == upPos.transform.position) {
            up = false;
        } else if (transform.position == downPos.transform.position) {
            up = true;
        }
    }
}
