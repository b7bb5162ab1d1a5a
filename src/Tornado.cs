/*
 * A projectile that moves sideways at the static tornadoSpeed set by its spawner and disappears
 * after 2 s, or on hitting a water enemy, which adds 50 to the score and knocks that enemy away.
 */
using UnityEngine;

public class Tornado : MonoBehaviour {

	public static float tornadoSpeed;
	// Use this for initialization
	void Start () {

		GetComponent<Rigidbody2D> ().velocity = new Vector2 (tornadoSpeed, 0);
		Destroy (this.gameObject, 2f);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnCollisionEnter2D(Collision2D collision){
		if (collision.gameObject.tag == "WaterEnemy") {
			Controller2D.score += 50;
			collision.gameObject.GetComponent<BoxCollider2D> ().enabled = false;
			collision.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;
			collision.gameObject.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
			// The enemy is pushed up and away from the tornado: rightward when the tornado is to
			// its left, and leftward otherwise.
			if (transform.position.x < collision.gameObject.transform.position.x) {
				collision.gameObject.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (100f, 150f));
			} else {
				collision.gameObject.GetComponent<Rigidbody2D> ().AddForce (new Vector2 (-100f, 150f));
			}
			Destroy (this.gameObject);
		}
	}
}
