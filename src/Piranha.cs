/*
 * Swims between startPos and endPos, doubling speed to 2 while any collider on the "Player" layer
 * lies within a 3-unit circle. The Animator "fast" bool follows that detection. moveRight starts
 * out false, so the first leg heads to startPos.
 */
using UnityEngine;

public class Piranha : MonoBehaviour
{
    [SerializeField] GameObject startPos;
    [SerializeField] GameObject endPos;
    private bool moveRight;
    private float speed;
    private bool playerFound;

    private void Start() {
        speed = 1f;
    }

    private void Update() {
        int layerMask = LayerMask.GetMask("Player");
        // OverlapCircle returns null when nothing overlaps, and a null Collider2D converts to
        // false in the check below.
        Collider2D player = Physics2D.OverlapCircle(transform.position, 3f, layerMask);

        if (player) {
            playerFound = true;
        } else {
            playerFound = false;
        }

        GetComponent<Animator>().SetBool("fast", playerFound);

        if (playerFound) {
            speed = 2f;
        } else if (!playerFound) {
            speed = 1f;
        }

        if (moveRight) {
            transform.localScale = new Vector3(1f, 1f, 1f);
            transform.position = Vector3.MoveTowards(transform.position, endPos.transform.position, speed * Time.deltaTime);
        } else if (!moveRight) {
            transform.localScale = new Vector3(-1f, 1f, 1f);
            // Speed is chosen fresh each frame, so slowing back down happens the moment the player
            // leaves the circle.
            transform.position = Vector3.MoveTowards(transform.position, startPos.transform.position, speed * Time.deltaTime);
        }

        if (transform.position == endPos.transform.position) {
            moveRight = false;
        } else if (transform.position == startPos.transform.position) {
            moveRight = true;
        }
    }
}
