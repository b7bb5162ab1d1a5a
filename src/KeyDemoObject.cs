using UnityEngine;

public class KeyDemoObject : MonoBehaviour
{
	public Sprite airSprite;
	public Sprite groundSprite;
    // Start is called before the first frame update
    void Start()
    {
		GetComponent<SpriteRenderer>().sprite = airSprite; //sprite to be implemented in the air
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	private void OnCollisionEnter2D(Collision2D collision)
	{

		// Only "Ground" contacts freeze the key and remove it one second later.
		if (collision.gameObject.tag == "Ground")
		{
			GetComponent<SpriteRenderer>().sprite = groundSprite; //change the sprite when it lands on ground
			GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll; //freeze the motion once it hits the ground
			Destroy(gameObject, 1f); //destroy the object
		}
	}
}
