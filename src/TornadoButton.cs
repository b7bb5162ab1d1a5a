/*
 * Tornado control. A press plays the tornado sound and sets the static sendTornado flag, which
 * this class clears only in Start. Start places the button the same way as the other controls.
 */
using UnityEngine;
using UnityEngine.UI;

public class TornadoButton : MonoBehaviour {

	//variables
	public static bool sendTornado;
	public AudioClip tornadoClip;

	void Start () {
		sendTornado = false;

		//gets the button pos and alpha values from player prefs
		if (PlayerPrefs.GetInt("defaultNo") == 0) {
			GetComponent<RectTransform> ().anchoredPosition = new Vector2 (-55.7998f, 149.7f);
			Color imageAlpha = GetComponent<Image> ().color;
			imageAlpha.a = .6f;
			GetComponent<Image> ().color = imageAlpha;
		} else {
			GetComponent<RectTransform> ().anchoredPosition = new Vector2 (PlayerPrefs.GetFloat("tornadoPosX"), PlayerPrefs.GetFloat("tornadoPosY"));
			Color imageAlpha = GetComponent<Image>().color;
			imageAlpha.a = PlayerPrefs.GetFloat ("sliderValue");
			GetComponent<Image> ().color = imageAlpha;
		}
	}

	void Update () {
		
	}

	//tornado button pressed
	public void Tornado(){
		// The sound plays through the parent's AudioSource, so the parent object must carry one.
		transform.parent.GetComponent<AudioSource>().PlayOneShot(tornadoClip);
		sendTornado = true;
	}
}
