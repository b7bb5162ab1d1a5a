/*
 * Pause control driven by the static paused flag. Pause and Resume only flip the flag, and Update
 * applies it each frame to the time scale, the audio and the pause screen.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class PausePlay : MonoBehaviour {

	[SerializeField]
	private GameObject pauseScreen;

	public static bool paused;

	void Start () {
		paused = false;
		pauseScreen.SetActive (false);
	}

	void Update () {
		pauseScreen.SetActive (paused);

		if (paused) {
			Time.timeScale = 0;
			AudioListener.pause = true;
		} else {
			Time.timeScale = 1;
			AudioListener.pause = false;
		}

		// The pause button works only during active play: not after the level is cleared, after
		// any death, or while already paused.
		if (!Exit.levelCleared && !BusterBunny.isDead && !PluckyDuck.isDead && !DizzyDevil.isDead && !Furrball.isDead && !paused) {
			GetComponent<Button> ().interactable = true;
		} else {
			GetComponent<Button>().interactable = false;
		}
	}

	//when clicked, pause scene
	public void Pause(){
		paused = true;
	}

	//resume game
	public void Resume(){
		paused = false;
	}

	//go back to main menu
	public void MainMenu(){
		SceneManager.LoadSceneAsync ("MainScreen");
	}
}
