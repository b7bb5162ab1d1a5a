using UnityEngine;

public class Carrot : MonoBehaviour
{
	public AudioClip carrotClip;
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }

	/// <summary>
	/// The sprite and collider are switched off instead of destroying the object, which lets the
	/// pickup sound keep playing and allows only one collection.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			Controller2D.carrotCount++;
			Controller2D.score += 10;
			GetComponent<AudioSource>().PlayOneShot(carrotClip);
			GetComponent<SpriteRenderer>().enabled = false;
			GetComponent<BoxCollider2D>().enabled = false;
			
		}
	}
}
