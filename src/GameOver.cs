/*
 * Animates a falling object on the game over screen. It is frozen for 1.5 seconds and then
 * released to fall. Its first hit on a Ground-tagged collider plays a bounce sound, pushes it
 * upward and reveals the watch-video option.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameOver : MonoBehaviour
{
    Rigidbody2D rb;
    public AudioClip bounceClip;
    public GameObject watchVideo;
    bool canJump;

    void Start()
    {
        canJump = true;
        rb = GetComponent<Rigidbody2D>();
        rb.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
        StartCoroutine("Delay");
        watchVideo.SetActive(false);
    }

    void Update()
    {
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(1.5f);
        rb.constraints = RigidbodyConstraints2D.None;

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ground" && canJump)
        {
            GetComponent<AudioSource>().PlayOneShot(bounceClip);

            rb.AddForce(Vector2.up * 100);

            watchVideo.SetActive(true);

            // Later contacts do nothing, so the sound and the push happen only once.
            canJump = false;
        }
    }
}
