/*
 * A pickup that transforms the player. Its collider is enabled half a second after spawning. On
 * touching the player it freezes at the player's position, asks SaveManager to transform the
 * player, sets the shared canTransform flag, and plays its pop sound and animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransformBall : MonoBehaviour
{
	public static bool canTransform;
	public AudioClip transformClip;
    // Start is called before the first frame update
    void Start()
    {
		// The collider starts disabled, and Delay turns it on after 0.5 seconds, so the ball
		// cannot be collected the moment it appears.
		GetComponent<BoxCollider2D>().enabled = false;
		StartCoroutine("Delay");
    }

    // Update is called once per frame
    void Update()
    {
		// Once the animation shows the sprite named "Transparent", the renderer is switched off.
		if(GetComponent<SpriteRenderer>().sprite.name == "Transparent")
		{
			GetComponent<SpriteRenderer>().enabled = false;
		}
    }

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.tag == "Player")
		{
			GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
			transform.position = collision.gameObject.transform.position;
			GameObject.Find("PlayerManager").GetComponent<SaveManager>().TransformPlayer();
			canTransform = true;
			GetComponent<AudioSource>().PlayOneShot(transformClip);
			GetComponent<BoxCollider2D>().enabled = false;
			GetComponent<Animator>().SetTrigger("pop");
		}
	}

	IEnumerator Delay()
	{
		yield return new WaitForSeconds(0.5f);
		GetComponent<BoxCollider2D>().enabled = true;
	}
}
