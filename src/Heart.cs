using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Heart : MonoBehaviour
{
	Rigidbody2D rb;
	bool canFly;
	float ySpeed;
	public AudioClip lifeUp;
    // Start is called before the first frame update
    void Start()
    {
		// The collider stays off for the first second, so the heart cannot be collected the moment
		// it spawns.
		GetComponent<BoxCollider2D>().enabled = false;
		canFly = true;
		rb = GetComponent<Rigidbody2D>(); //to implement up and down movement
		rb.gravityScale = 4;
		ySpeed = 0;
		StartCoroutine("Enable");
    }

	IEnumerator Enable()
	{
		yield return new WaitForSeconds(1);
		GetComponent<BoxCollider2D>().enabled = true;
	}

    // Update is called once per frame
    void Update()
    {
		// Velocity is overwritten every frame, so the vertical motion follows ySpeed alone.
		rb.velocity = new Vector3(0, ySpeed, 0);

		// canFly prevents overlapping cycles, because a new one starts only after the previous one
		// finishes.
		if(canFly)
		{
			StartCoroutine("CanFly");
			canFly = false;
		}
    }

	private void OnTriggerEnter2D(Collider2D collision)
	{
		//gain life
		if(collision.gameObject.tag == "Player")
		{
			GetComponent<SpriteRenderer>().enabled = false;
			GetComponent<BoxCollider2D>().enabled = false;
			Controller2D.lifeCount++;
			GetComponent<AudioSource>().PlayOneShot(lifeUp);
		}
	}

	IEnumerator CanFly() //to make the heart fly up and down
	{
		// Each cycle is 0.3 s still, then 0.5 s rising at 2 units/s, which is about 1 unit up.
		yield return new WaitForSeconds(0.3f);
		ySpeed = 2;
		yield return new WaitForSeconds(0.5f);
		ySpeed = 0;
		canFly = true;
	}

}
