/*
 * Mute toggle. Sound flips the global AudioListener volume between 0 and 1 based on the sprite
 * currently shown, and Update keeps the normal and pressed sprites in step with that volume.
 */
using UnityEngine;
using UnityEngine.UI;

public class SoundButton : MonoBehaviour {

	//variables
	private bool soundOn;
	public Sprite soundOnSprite, soundOffSprite, soundOnPressed, soundOffPressed;

	void Start () {
		
	}

	void Update () {
		SpriteState st = GetComponent<Button> ().spriteState;

		//Changes the sprite according to the sound and volumes
		if (AudioListener.volume == 0) {
			GetComponent<Image> ().sprite = soundOffSprite;
			st.pressedSprite = soundOffPressed;
		} else if (AudioListener.volume == 1) {
			GetComponent<Image> ().sprite = soundOnSprite;
			st.pressedSprite = soundOnPressed;
		}
		GetComponent<Button> ().spriteState = st;
	}

	//When sound button is tapped
	public void Sound(){
		if (GetComponent<Image> ().sprite == soundOffSprite) {
			AudioListener.volume = 1;
		} else if(GetComponent<Image>().sprite == soundOnSprite){
			AudioListener.volume = 0;
		}
	}
}
