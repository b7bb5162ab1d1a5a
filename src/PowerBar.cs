/*
 * Shows the current character's power duration on a slider: spin time for DizzyDevil, otherwise
 * flight time for PluckyDuck.
 */
using UnityEngine;
using UnityEngine.UI;

public class PowerBar : MonoBehaviour {

	private Slider slider;

	void Start () {
		slider = GetComponent<Slider> ();
	}

	void Update () {

		if (GameObject.Find ("DizzyDevil")) {
			slider.value = DizzyDevil.spinDuration;
		}else if(GameObject.Find("PluckyDuck")){
			slider.value = PluckyDuck.flyDuration;
		}

		//if power bar is full
		if (slider.value == 3f) {
			slider.fillRect.GetComponent<Image> ().color = new Color32 (139, 243, 100, 255);

		//if power bar runs out soon
		}else if (slider.value < 1.5f) {
			slider.fillRect.GetComponent<Image> ().color = new Color32 (216, 40, 0, 255);
		}
	}
}
