/*
 * Jump control. Pressing raises scaleJump once per press and plays the jump sound when the player
 * is grounded. Releasing re-arms the button and cuts short any rise. Every handler does nothing
 * while any character is in water, and Start applies the saved or default layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class JumpButton : MonoBehaviour {

	//variables
	public AudioClip jumpClip;
	public static bool scaleJump, canJump;
	public Sprite normal;
	public Sprite pressed;

	void Start () {
		canJump = true;
		scaleJump = false;

		//gets the button pos and alpha values from player prefs
		if (PlayerPrefs.GetInt("defaultNo") == 0) {
			GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-160f, 49.6001f);
			Color imageAlpha = GetComponent<Image> ().color;
			imageAlpha.a = .6f;
			GetComponent<Image> ().color = imageAlpha;
		} else {
			GetComponent<RectTransform> ().anchoredPosition = new Vector2 (PlayerPrefs.GetFloat("jumpPosX"), PlayerPrefs.GetFloat("jumpPosY"));
			Color imageAlpha = GetComponent<Image>().color;
			imageAlpha.a = PlayerPrefs.GetFloat ("sliderValue");
			GetComponent<Image> ().color = imageAlpha;
		}
	}

	void Update () {
		
	}

	//jump button entered
	public void EnterJump(){
		if (!BusterBunny.inWater && !DizzyDevil.inWater && !PluckyDuck.inWater && !Furrball.inWater) {
			GetComponent<Image> ().sprite = pressed;

			// canJump stays false until ExitJump runs, so holding the button raises scaleJump only
			// once per press.
			if (canJump == true) {
				scaleJump = true;
				canJump = false;
			}

			if (GameObject.FindGameObjectWithTag ("Player").GetComponent<Controller2D> ().collisions.below == true) {
				GetComponent<AudioSource> ().PlayOneShot (jumpClip);
			}
		}
	}

	//jump button exited
	public void ExitJump(){
		if (!BusterBunny.inWater && !DizzyDevil.inWater && !PluckyDuck.inWater && !Furrball.inWater) {
			GetComponent<Image> ().sprite = normal;
			scaleJump = false;
			canJump = true;

			// Releasing early caps the upward speed. For example, a velocity.y of 12 with a
			// minJumpVelocity of 4 drops to 4, so a short tap gives a lower jump. The else-if
			// chain caps only the first class whose velocity exceeds its minimum.
			if (BusterBunny.velocity.y > BusterBunny.minJumpVelocity) {
				BusterBunny.velocity.y = BusterBunny.minJumpVelocity;
			} else if (DizzyDevil.velocity.y > DizzyDevil.minJumpVelocity) {
				DizzyDevil.velocity.y = DizzyDevil.minJumpVelocity;
			} else if (Furrball.velocity.y > Furrball.minJumpVelocity) {
				Furrball.velocity.y = Furrball.minJumpVelocity;
			} else if (PluckyDuck.velocity.y > PluckyDuck.minJumpVelocity) {
				PluckyDuck.velocity.y = PluckyDuck.minJumpVelocity;
			}
		}
	}
}
