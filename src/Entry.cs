/*
 * Runs the title screen. Start resets state left over from gameplay and hides the menu, and a tap
 * plays a timed reveal. Each menu handler then starts a delayed coroutine that lets a button
 * animation play before it changes scene or quits. The enableButtons flag keeps the menu handlers
 * idle until the reveal has finished, and New Game asks for confirmation through the warning panel
 * when a saved game can be continued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Entry : MonoBehaviour {

	//variables
	public GameObject tapToStart, tinyHeroes, bunnies, fadeScreen, warning, warningYes, warningNo, batman;
	public GameObject[] mainButtons;
	public AudioClip clickClip;

	private bool enableButtons;

	void Start () {
		// Static fields survive scene loads, so the death and pause flags are cleared here.
		// WaitForSeconds uses scaled time, so a timeScale of 0 left by the pause menu would stall
		// every delay below.
		Furrball.isDead = DizzyDevil.isDead = PluckyDuck.isDead = BusterBunny.isDead = false;
		PausePlay.paused = false;
		Time.timeScale = 1f;
		AudioListener.pause = false;

		enableButtons = false;

		batman.SetActive (true);
		tapToStart.SetActive (true);
		fadeScreen.SetActive (false);
		tinyHeroes.GetComponent<Animator> ().enabled = false;
		bunnies.GetComponent<Animator> ().enabled = false;
		// TapToStart raises this speed to 4 to hurry the prompt's exit animation, so it is set
		// back to 1 each time the scene starts.
		tapToStart.transform.GetChild (0).GetComponent<Animator> ().speed = 1f;

		for (int i = 0; i < mainButtons.Length; i++) {
			mainButtons [i].SetActive (false);
			mainButtons [i].GetComponent<Animator> ().enabled = false;
		}

		warning.SetActive (false);
		warningYes.GetComponent<Animator> ().enabled = false;
		warningNo.GetComponent<Animator> ().enabled = false;
	}

	void Update () {
		
	}

	//When touchscreen is tapped
	public void TapToStart(){
		GetComponent<AudioSource>().PlayOneShot(clickClip);
		tapToStart.transform.GetChild (0).GetComponent<Animator> ().speed = 4f;
		StartCoroutine ("StartDelay");
	}

	/// <summary>
	/// The staged reveal lasts 2.6 seconds in all (1 + 0.5 + 0.5 + 0.2 + 0.2 + 0.2), and only after
	/// it does the menu accept taps.
	/// </summary>
	IEnumerator StartDelay(){
		yield return new WaitForSeconds (1f);
		tapToStart.SetActive (false);
		bunnies.GetComponent<Animator> ().enabled = true;
		batman.SetActive (false);

		yield return new WaitForSeconds (0.5f);
		tinyHeroes.GetComponent<Animator> ().enabled = true;

		yield return new WaitForSeconds (0.5f);
		// The Continue button appears only when the save has a stage number other than 0 and at
		// least one life left. The save is loaded once for each check.
		if (SaveData.LoadGame ().stageNo != 0 && SaveData.LoadGame ().lifeCount > 0) {
			mainButtons [0].SetActive (true);
		}

		yield return new WaitForSeconds (0.2f);
		mainButtons [1].SetActive (true);

		yield return new WaitForSeconds (0.2f);
		mainButtons [2].SetActive (true);

		yield return new WaitForSeconds (0.2f);
		mainButtons [3].SetActive (true);

        enableButtons = true;
	}

	//When 'New Game' button is tapped
	public void NewGame(){
		if (enableButtons) {
			GetComponent<AudioSource> ().PlayOneShot (clickClip);
			mainButtons [1].GetComponent<Animator> ().enabled = true;

            // A visible Continue button means a save exists, so the warning panel is shown instead
            // of starting a new game straight away.
            if (mainButtons[0].activeInHierarchy)
            {
                StartCoroutine("WarningDelay");
            }
            else
            {
                StartCoroutine("NewGameDelay");
            }
		}
	}

	IEnumerator NewGameDelay(){
		yield return new WaitForSeconds (1f);
		fadeScreen.SetActive (true);

		yield return new WaitForSeconds (0.5f);
		SceneManager.LoadSceneAsync ("Intro");
	}

	//When Continue button is tapped
	public void Continue(){
		if (enableButtons) {
			GetComponent<AudioSource> ().PlayOneShot (clickClip);
			mainButtons [0].GetComponent<Animator> ().enabled = true;
	        StartCoroutine("ContinueDelay");
	    }
	}

	IEnumerator ContinueDelay(){
		yield return new WaitForSeconds (1f);
		fadeScreen.SetActive (true);

		yield return new WaitForSeconds (0.5f);
		// A saved level number of 1 goes to the Companion scene; any other value goes to
		// SceneLoader.
		if (SaveData.LoadGame ().levelNo == 1) {
			SceneManager.LoadSceneAsync ("Companion");
		} else {
			SceneManager.LoadSceneAsync ("SceneLoader");
		}
	}

	//When settings button is tapped
	public void Settings(){
		if (enableButtons) {
			GetComponent<AudioSource> ().PlayOneShot (clickClip);
			mainButtons [2].GetComponent<Animator> ().enabled = true;
	        StartCoroutine("SettingsDelay");
	    }
	}

	IEnumerator SettingsDelay(){
		yield return new WaitForSeconds (1f);
		SceneManager.LoadSceneAsync ("Settings");
	}

	//When exit button is tapped
	public void Exit(){
		if (enableButtons) {
			GetComponent<AudioSource> ().PlayOneShot (clickClip);
			mainButtons [3].GetComponent<Animator> ().enabled = true;
	        StartCoroutine("ExitDelay");
	    }
	}

	IEnumerator ExitDelay(){
        yield return new WaitForSeconds(1f);
        Application.Quit();
	}

	/// <summary>
	/// The warning handlers are not gated by enableButtons; the panel only becomes active through
	/// WarningDelay.
	/// </summary>
	public void WarningYes(){
		GetComponent<AudioSource> ().PlayOneShot (clickClip);
		warningYes.GetComponent<Animator> ().enabled = true;
		StartCoroutine ("NewGameDelay");
	}

	public void WarningNo(){
		GetComponent<AudioSource> ().PlayOneShot (clickClip);
		warningNo.GetComponent<Animator> ().enabled = true;
		StartCoroutine ("WarningNoDelay");
	}

	/// <summary>
	/// Waits for the New Game press animation, then turns that button's Animator off and shows the
	/// warning panel.
	/// </summary>
	IEnumerator WarningDelay(){
		yield return new WaitForSeconds (1f);
		mainButtons [1].GetComponent<Animator> ().enabled = false;
		warning.SetActive (true);
	}

	/// <summary>
	/// Hides the panel after the No animation. enableButtons stays true, so the main menu is usable
	/// again.
	/// </summary>
	IEnumerator WarningNoDelay(){
		yield return new WaitForSeconds (1f);
		warningNo.GetComponent<Animator> ().enabled = false;
		warning.SetActive (false);
	}

	public void OpenLink(){
		Application.OpenURL ("market://details?id=com.GarraTia.PocketBatman");
	}
}
