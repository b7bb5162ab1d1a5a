using UnityEngine;

public class Baloon : MonoBehaviour
{
	public GameObject ball;
	public AudioClip popClip;
	bool isCreated;
    // Start is called before the first frame update
    void Start()
    {
		isCreated = false;
    }

    // Update is called once per frame
    void Update()
    {
		// isCreated allows only one spawn, even though the pop state lasts several frames.
		if(GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("BaloonPop") && !isCreated)
		{
			Instantiate(ball, transform.position, Quaternion.identity);
			GetComponent<AudioSource>().PlayOneShot(popClip);
			GetComponent<BoxCollider2D>().enabled = false;

			isCreated = true;
		}

		// The sprite is hidden once the animation reaches the frame named "Transparent".
		if(GetComponent<SpriteRenderer>().sprite.name == "Transparent")
		{
			GetComponent<SpriteRenderer>().enabled = false;
		}
	}
}
