using UnityEngine;

public class Exit : MonoBehaviour
{
	public static bool levelCleared;	//check if player has entered goal trigger zone

	public bool bossKey; //check if it is the boss stage
	public bool key; // to detect if they are in the regular stage (4 per level) that has the goal key
	public bool keyDoor; // to detect if player reached the final regular stage that has the key door

	public static bool bossStage; // once player found key for boss key in regular stage, the goal object will not appear
	public static bool keyStage; // if player found all 5 keys in final regular stage, the goal object will appear
	public AudioClip levelClearedClip;

	private void Start()
	{
		// These statics persist across scenes, so each stage clears them when it starts.
		keyStage = false;
		bossStage = false;
		levelCleared = false;
		if (bossKey)
		{
			// The child trigger stays off while the key is launched upward. It switches on only
			// after the key starts falling (velocity.y < 0), so it cannot be collected on the way
			// up.
			transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = false;
			GetComponent<Rigidbody2D>().AddForce(Vector2.up * 400);
		}	
	}

	private void Update()
	{
		if (bossKey)
		{
			if (GetComponent<Rigidbody2D>().velocity.y < 0)
			{
				transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = true;
			}
		}

	}

	private void OnTriggerEnter2D(Collider2D collision)
	{
		if (collision.gameObject.tag == "Player")
		{
			GetComponent<AudioSource>().PlayOneShot(levelClearedClip);
			levelCleared = true; //reached goal so level cleared
			// Progress is saved before the stage-specific branch, so every exit type saves
			// carrots, lives and score.
			GameObject.Find("PlayerManager").GetComponent<SaveManager>().SaveCarrot(); //save carrot
			GameObject.Find("PlayerManager").GetComponent<SaveManager>().SaveLife(); //save number of lives
			GameObject.Find("PlayerManager").GetComponent<SaveManager>().SaveScore(); //save score number

			//To find which stage it is

			//if its the boss key stage, do nothing about keys and get ready to load boss stage
			if (bossKey)
			{
				GetComponent<SpriteRenderer>().enabled = false;
				GetComponent<BoxCollider2D>().enabled = false;
				bossStage = true;
			}
			//if its the normal key stage, save the key number which will be used to find what key number should be destroyed in the next stage
			else if (key)
			{
				GameObject.Find("PlayerManager").GetComponent<SaveManager>().SaveKey();
			}
			//If the last key was obtained in the other levels, prepare to generate the key door in the next stage
			else if (keyDoor)
			{
				keyStage = true;
				GameObject.Find("PlayerManager").GetComponent<SaveManager>().KeyDoor();
			}
		}
	}
}
