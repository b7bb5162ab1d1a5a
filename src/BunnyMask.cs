using UnityEngine;

public class BunnyMask : MonoBehaviour
{
	SpriteMask mask;
	public Sprite[] playerSprites;
	public Sprite[] maskSprites;

	SpriteRenderer spriteRenderer;
	GameObject player;
	bool detectPlayer;
    // Start is called before the first frame update
    void Start()
    {
		detectPlayer = false;
		mask = GetComponent<SpriteMask>();
		mask.enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        // The mask follows the player only while an object named "BusterBunny" exists.
        if(GameObject.Find("BusterBunny"))
		{
			if(!detectPlayer)
			{
				player = GameObject.Find("BusterBunny");
				spriteRenderer = player.GetComponent<SpriteRenderer>();
				detectPlayer = true;
			}

			transform.parent = player.transform;
			transform.position = player.transform.position;
		}

		// Nothing to follow or mask until Buster Bunny has been found.
		if(spriteRenderer == null)
			return;

		// Index i of playerSprites selects maskSprites[i], so maskSprites must be at least as long
		// as playerSprites.
		for(int i = 0; i < playerSprites.Length; i++)
		{
			if(spriteRenderer.sprite == playerSprites[i])
			{
				mask.sprite = maskSprites[i];
			}
		}

		// Masking applies only while an object named "1-3" is in the scene, and it is cleared
		// otherwise.
		if(GameObject.Find("1-3"))
		{
			mask.enabled = true;
			spriteRenderer.maskInteraction = SpriteMaskInteraction.VisibleInsideMask;
		}
		else
		{
			mask.enabled = false;
			spriteRenderer.maskInteraction = SpriteMaskInteraction.None;
		}
	}
}
