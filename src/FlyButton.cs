/*
 * Touch button for flying. Pressing sets the static flying flag when PluckyDuck may fly and is off
 * the ground. Releasing clears the flag and empties the fly duration that PowerBar shows. Start
 * lays the button out from PlayerPrefs like the other controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyButton : MonoBehaviour {

	public Sprite normal;
	public Sprite pressed;

	public static bool flying;
	
	private Image image;

	void Start () {
		flying = false;

		image = GetComponent<Image> ();

		//gets the button pos and alpha values from player prefs
		if (PlayerPrefs.GetInt("defaultNo") == 0) {
			GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-261.7f, 49.6001f);
			Color imageAlpha = GetComponent<Image> ().color;
			imageAlpha.a = .6f;
			GetComponent<Image> ().color = imageAlpha;
		} else {
			GetComponent<RectTransform> ().anchoredPosition = new Vector2 (PlayerPrefs.GetFloat("flyPosX"), PlayerPrefs.GetFloat("flyPosY"));
			Color imageAlpha = GetComponent<Image>().color;
			imageAlpha.a = PlayerPrefs.GetFloat ("sliderValue");
			GetComponent<Image> ().color = imageAlpha;
		}
	}

	void Update () {
		
	}

	public void StartFly(){
		if (PluckyDuck.canFly) {
			if(!GameObject.Find("PluckyDuck").GetComponent<Controller2D>().collisions.below){
				flying = true;
			}				
		}

		// The pressed sprite shows even when flying was refused.
		image.sprite = pressed;
	}

	public void StopFly(){
		flying = false;
		if (PluckyDuck.isFlying) {
			PluckyDuck.flyDuration = 0;
		}

		image.sprite = normal;
	}
}
