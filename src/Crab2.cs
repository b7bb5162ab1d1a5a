/*
 * Patrols between two markers and watches 3 units ahead on the "Player" layer. The first time it
 * sees something, the Throw coroutine spawns one shell prefab at the first child's position. The
 * right-facing or left-facing prefab is chosen from the current localScale. Throw then pauses
 * briefly and resumes patrol at triple speed. The "EnemyDeath" state sets speed to 0 and disables
 * the collider.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Crab2 : MonoBehaviour
{
    [SerializeField] private GameObject startPos;
    [SerializeField] private GameObject endPos;
    private bool moveRight;
    private float speed;
    private Animator anim;
    /// <summary>
    /// Guards the Instantiate call in Throw so at most one shell is spawned.
    /// </summary>
    private bool isCreated;
    [SerializeField] private Rigidbody2D shell;
    [SerializeField] private Rigidbody2D shellLeft;
    private bool playerFound;
    /// <summary>
    /// Cleared when Throw starts and never set back here, so Throw runs once per instance.
    /// </summary>
    private bool canThrow;

    private void Start() {
        canThrow = true;
        isCreated = false;
        anim = GetComponent<Animator>();
        speed = 1f;
        moveRight = true;
    }

    private void Update() {
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath")) {
            speed = 0f;
            GetComponent<BoxCollider2D>().enabled = false;
        }

        int layerMask = LayerMask.GetMask("Player");
        if (moveRight) {
            // transform.right follows rotation, not the negative scale used for facing, so the
            // left-hand ray has to negate it explicitly.
            playerFound = Physics2D.Raycast(transform.position, transform.right, 3f, layerMask);
        } else if (!moveRight) {
            playerFound = Physics2D.Raycast(transform.position, -transform.right, 3f, layerMask);
        }

        if (moveRight) {
            transform.localScale = new Vector3(1f, 1f, 1f);
            transform.position = Vector3.MoveTowards(transform.position, endPos.transform.position, speed * Time.deltaTime);
        } else if (!moveRight) {
            transform.localScale = new Vector3(-1f, 1f, 1f);
            transform.position = Vector3.MoveTowards(transform.position, startPos.transform.position, speed * Time.deltaTime);
        }

        if (transform.position == endPos.transform.position) {
            moveRight = false;
        } else if (transform.position == startPos.transform.position) {
            moveRight = true;
        }

        if (playerFound && canThrow) {
            StartCoroutine("Throw");
            canThrow = false;
        }
    }

    private IEnumerator Throw() {
        if (!isCreated) {
            // Reads back the facing that Update wrote into localScale: (1,1,1) means right and
            // spawns shell, any other scale spawns shellLeft.
            if (transform.localScale == new Vector3(1f, 1f, 1f)) {
                // Requires at least one child transform, which marks where the shell appears.
                Instantiate(shell, transform.GetChild(0).transform.position, Quaternion.identity);
            } else {
                Instantiate(shellLeft, transform.GetChild(0).transform.position, Quaternion.identity);
            }
            
            isCreated = true;
        }
        speed = 0f;
        anim.SetTrigger("throw");
        yield return new WaitForSeconds(0.1f);
        anim.SetTrigger("unthrow");
        // Speed stays at 3 after the throw, three times the starting patrol speed of 1.
        speed = 3f;
    }
}
