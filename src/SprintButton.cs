/*
 * Sprint toggle. Each click flips the static sprint flag, and Update shows the toggled or normal
 * sprite to match. Because the flag is public and static, the image follows it even when other
 * code changes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SprintButton : MonoBehaviour {

	//variables
	public static bool sprint;
	public Sprite normal, toggled;

	void Start () {
		sprint = false;

		//gets the button pos and alpha values from player prefs
		if (PlayerPrefs.GetInt("defaultNo") == 0) {
			// This shares its default position with the spin and tornado buttons.
			GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-55.7998f, 149.7f);
			Color imageAlpha = GetComponent<Image> ().color;
			imageAlpha.a = .6f;
			GetComponent<Image> ().color = imageAlpha;
		} else {
			GetComponent<RectTransform> ().anchoredPosition = new Vector2 (PlayerPrefs.GetFloat("sprintPosX"), PlayerPrefs.GetFloat("sprintPosY"));
			Color imageAlpha = GetComponent<Image>().color;
			imageAlpha.a = PlayerPrefs.GetFloat ("sliderValue");
			GetComponent<Image> ().color = imageAlpha;
		}
	}

	void Update () {
		//changes sprites when toggled
		if (sprint) {
			GetComponent<Image> ().sprite = toggled;
		} else {
			GetComponent<Image> ().sprite = normal;
		}
	}

	//sprint button clicked
	public void EnterSprint(){
		if (sprint == true) {
			sprint = false;
		} else if (sprint == false) {
			sprint = true;
		}
	}
}
