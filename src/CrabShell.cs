/*
 * Drives a projectile horizontally at a constant 5 units per second, overwriting the velocity
 * every frame so gravity and collisions cannot change its course. The collider stays off for the
 * first 0.4 seconds after it spawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrabShell : MonoBehaviour
{
    /// <summary>
    /// Public, so it is set from outside this class; Update reads it every frame to pick direction
    /// and facing.
    /// </summary>
    public bool left;

    private void Start() {
        GetComponent<BoxCollider2D>().enabled = false;
        StartCoroutine("Enable");
    }

    private IEnumerator Enable() {
        yield return new WaitForSeconds(0.4f);
        GetComponent<BoxCollider2D>().enabled = true;
    }

    private void Update() {
        if (!left) {
            transform.localScale = new Vector3(1f, 1f, 1f);
            GetComponent<Rigidbody2D>().velocity = new Vector3(5f, 0f, 0f);
        } else if (left) {
            transform.localScale = new Vector3(-1f, 1f, 1f);
            GetComponent<Rigidbody2D>().velocity = new Vector3(-5f, 0f, 0f);
        }
    }
}
