/*
 * Keeps a trap motionless until a 10-unit downward ray on the "Player" layer finds a target. It
 * then runs Fall once, guarded by canShake. Fall plays the animator for half a second, stops it,
 * and sets gravity to 2 so the trap drops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpikeTrap : MonoBehaviour
{
    public float offSet;
    private bool playerFound;
    private bool canShake;

    private void Start() {
        GetComponent<Animator>().enabled = false;
        GetComponent<Rigidbody2D>().gravityScale = 0f;
        canShake = true;
    }

    private void Update() {
        int layerMask = LayerMask.GetMask("Player");
        // The ray origin is offSet to the left; for example, offSet 0.5 at x 4 casts from x 3.5.
        playerFound = Physics2D.Raycast(new Vector3(transform.position.x - offSet, transform.position.y), -transform.up, 10f, layerMask);

        if (playerFound && canShake) {
            StartCoroutine("Fall");
            canShake = false;
        }
    }

    private IEnumerator Fall() {
        GetComponent<Animator>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        GetComponent<Animator>().enabled = false;
        GetComponent<Rigidbody2D>().gravityScale = 2f;
    }
}
