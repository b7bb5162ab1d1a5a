/*
 * Spin control. Pressing sets the static spinning flag, which this class clears only in Start, and
 * Start places the button from PlayerPrefs or the default layout.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpinButton : MonoBehaviour {

	//variables
	public static bool spinning;

	void Start () {
		spinning = false;

		//gets the button pos and alpha values from player prefs
		if (PlayerPrefs.GetInt("defaultNo") == 0) {
			// This is the same default spot as the sprint and tornado buttons.
			GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-55.7998f, 149.7f);
			Color imageAlpha = GetComponent<Image> ().color;
			imageAlpha.a = .6f;
			GetComponent<Image> ().color = imageAlpha;
		} else {
			GetComponent<RectTransform> ().anchoredPosition = new Vector2 (PlayerPrefs.GetFloat("spinPosX"), PlayerPrefs.GetFloat("spinPosY"));
			Color imageAlpha = GetComponent<Image>().color;
			imageAlpha.a = PlayerPrefs.GetFloat ("sliderValue");
			GetComponent<Image> ().color = imageAlpha;
		}
	}

	void Update () {
		
	}

	//spin button pressed
	public void Spin(){
		spinning = true;
	}
}
