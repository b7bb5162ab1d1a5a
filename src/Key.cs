using UnityEngine;

public class Key : MonoBehaviour
{
	public AudioClip keyClip;
    // Start is called before the first frame update
    void Start()
    {
		GetComponent<BoxCollider2D>().enabled = true;
		GetComponent<SpriteRenderer>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

	/// <summary>
	/// The object is kept with only the sprite and collider turned off, so the sound plays and the
	/// key is taken only once.
	/// </summary>
	private void OnTriggerEnter2D(Collider2D collision)
	{
		if(collision.gameObject.tag == "Player")
		{
			GetComponent<BoxCollider2D>().enabled = false;
			GetComponent<SpriteRenderer>().enabled = false;
			GetComponent<AudioSource>().PlayOneShot(keyClip);
		}
	}
}
