/*
 * Plays the opening cutscene by typing six lines one after another into textField, while
 * crossfades bring in image2 to image4; it ends by fading bigFade and loading the Companion scene.
 * Each ShowText coroutine writes its progress into currentText. Update polls that string, and when
 * a line is complete it starts the next line's coroutine, usually with a Fade. It then clears
 * currentText so each step fires only once. Skip can cut the chain at any point and jump to the
 * same closing fade and scene load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class IntroManager : MonoBehaviour
{
	[SerializeField] Text textField;
	[SerializeField] GameObject button;

	[SerializeField] GameObject fade;
	[SerializeField] GameObject image2;
	[SerializeField] GameObject image3;
	[SerializeField] GameObject image4;

	[SerializeField] GameObject bigFade;

	/// <summary>
	/// Set to 1 in Start and written to the "introPlayed" PlayerPrefs key as soon as the intro
	/// scene starts.
	/// </summary>
	public static int introNo;
	string fullText = "WHILE OUR HERO RELAXES AT HOME, ";
	string fullText2 = "MAX SUDDENLY APPEARS ON TV... ";
	string fullText3 = "HEY...! I'VE KIDNAPPED YOUR FRIEND! ";
	string fullText4 = "HELP ME...! HELP! ";
	string fullText5 = "COME ON...! COME AND GET HER! ";
	string fullText6 = "WHAT SHOULD I DO? I HAVE TO HELP HER QUICKLY! ";
	/// <summary>
	/// Shared between the typing coroutines and Update: it holds the prefix typed so far and is the
	/// only signal Update uses to advance the sequence.
	/// </summary>
	public string currentText = string.Empty;

	// Start is called before the first frame update
	void Start()
    {
		StartCoroutine("ShowText1");
		image2.SetActive(false);
		image3.SetActive(false);
		image4.SetActive(false);

		introNo = 1;
		PlayerPrefs.SetInt("introPlayed", introNo);
    }

	/// <summary>
	/// Stopping every coroutine first halts any line still being typed and any fade in progress
	/// before the closing fade begins.
	/// </summary>
	public void Skip()
	{
		StopAllCoroutines();
		StartCoroutine("SkipIntro");
	}

	IEnumerator SkipIntro()
	{
		button.SetActive(false);
		bigFade.GetComponent<Animator>().SetBool("fading", true);
		yield return new WaitForSeconds(1f);
		SceneManager.LoadSceneAsync("Companion");
	}

    // Update is called once per frame
    void Update()
    {
		// Each target is the full line without its trailing space, because typing never shows the
		// last character. A match means that line has just finished typing.
		if (currentText == "WHILE OUR HERO RELAXES AT HOME,")
		{
			StartCoroutine("ShowText2");
			currentText = string.Empty;
		}

		if(currentText == "MAX SUDDENLY APPEARS ON TV...")
		{
			StartCoroutine("Fade1");
			StartCoroutine("ShowText3");
			currentText = string.Empty;
		}

		if (currentText == "HEY...! I'VE KIDNAPPED YOUR FRIEND!")
		{
			StartCoroutine("Fade2");
			StartCoroutine("ShowText4");
			currentText = string.Empty;
		}

		if(currentText == "HELP ME...! HELP!")
		{
			StartCoroutine("Fade3");
			StartCoroutine("ShowText5");
			currentText = string.Empty;
		}

		if(currentText == "COME ON...! COME AND GET HER!")
		{
			StartCoroutine("Fade4");
			StartCoroutine("ShowText6");
			currentText = string.Empty;
		}

		if(currentText == "WHAT SHOULD I DO? I HAVE TO HELP HER QUICKLY!")
		{
			StartCoroutine("LoadLevel");
			currentText = string.Empty;
		}
    }

	/// <summary>
	/// Leaves the final line on screen for 2 seconds, then hides the skip button and runs the same
	/// fade-and-load as SkipIntro.
	/// </summary>
	IEnumerator LoadLevel()
	{
		yield return new WaitForSeconds(2f);
		button.SetActive(false);
		bigFade.GetComponent<Animator>().SetBool("fading", true);
		yield return new WaitForSeconds(1f);
		SceneManager.LoadSceneAsync("Companion");
	}

	IEnumerator ShowText1()
	{
		yield return new WaitForSeconds(1);

		// i stops at Length - 1, so the trailing space is never typed. For example, fullText has
		// 32 characters, so its last prefix is the 31-character "WHILE OUR HERO RELAXES AT HOME,",
		// exactly what Update waits for. The first pass, with i = 0, shows an empty string.
		for (int i = 0; i < fullText.Length; i++)
		{
			currentText = fullText.Substring(0, i);
			textField.text = currentText;
			yield return new WaitForSeconds(0.05f);
		}
	}

	IEnumerator ShowText2()
	{
		yield return new WaitForSeconds(1);
		for(int i = 0; i < fullText2.Length; i++)
		{
			currentText = fullText2.Substring(0, i);
			textField.text = currentText;
			yield return new WaitForSeconds(0.05f);
		}
	}

	IEnumerator ShowText3()
	{
		yield return new WaitForSeconds(1);
		for (int i = 0; i < fullText3.Length; i++)
		{
			currentText = fullText3.Substring(0, i);
			textField.text = currentText;
			yield return new WaitForSeconds(0.05f);
		}
	}

	IEnumerator ShowText4()
	{
		yield return new WaitForSeconds(1);
		for (int i = 0; i < fullText4.Length; i++)
		{
			currentText = fullText4.Substring(0, i);
			textField.text = currentText;
			yield return new WaitForSeconds(0.05f);
		}
	}

	IEnumerator ShowText5()
	{
		yield return new WaitForSeconds(1);
		for (int i = 0; i < fullText5.Length; i++)
		{
			currentText = fullText5.Substring(0, i);
			textField.text = currentText;
			yield return new WaitForSeconds(0.05f);
		}
	}

	IEnumerator ShowText6()
	{
		yield return new WaitForSeconds(1);
		for (int i = 0; i < fullText6.Length; i++)
		{
			currentText = fullText6.Substring(0, i);
			textField.text = currentText;
			yield return new WaitForSeconds(0.05f);
		}
	}

	/// <summary>
	/// Each Fade sets "fading" on the fade overlay and changes an image after 1 second, while the
	/// screen is covered. It then clears "fading" so the change is revealed.
	/// </summary>
	IEnumerator Fade1()
	{
		yield return new WaitForSeconds(0.5f);
		fade.GetComponent<Animator>().SetBool("fading", true);
		yield return new WaitForSeconds(1f);
		image2.SetActive(true);
		fade.GetComponent<Animator>().SetBool("fading", false);
	}

	IEnumerator Fade2()
	{
		yield return new WaitForSeconds(0.2f);
		fade.GetComponent<Animator>().SetBool("fading", true);
		yield return new WaitForSeconds(1f);
		image3.SetActive(true);
		fade.GetComponent<Animator>().SetBool("fading", false);
	}

	/// <summary>
	/// Unlike the other fades, this step hides image3 instead of showing a new image.
	/// </summary>
	IEnumerator Fade3()
	{
		yield return new WaitForSeconds(0.2f);
		fade.GetComponent<Animator>().SetBool("fading", true);
		yield return new WaitForSeconds(1f);
		image3.SetActive(false);
		fade.GetComponent<Animator>().SetBool("fading", false);
	}

	IEnumerator Fade4()
	{
		yield return new WaitForSeconds(0.2f);
		fade.GetComponent<Animator>().SetBool("fading", true);
		yield return new WaitForSeconds(1f);
		image4.SetActive(true);
		fade.GetComponent<Animator>().SetBool("fading", false);
	}
}
