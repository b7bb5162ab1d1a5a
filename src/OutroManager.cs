/*
 * Plays the ending cutscene by typing three lines in turn, with fade screens triggered and then
 * destroyed around them; it closes by fading out and loading MainScreen. The typing coroutines
 * publish their progress in currentText. Update starts the next step once a line, minus its
 * trailing space, is complete, and clears the string so each step starts once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OutroManager : MonoBehaviour
{
	[SerializeField] Text textField;
	[SerializeField] Text textField2;
	[SerializeField] GameObject fadeScreen1;
	[SerializeField] GameObject fadeScreen2;
	[SerializeField] GameObject fadeScreen3;
	[SerializeField] GameObject fadeScreen4;
	[SerializeField] GameObject fadeAll1;
	[SerializeField] GameObject fadeAll2;
	[SerializeField] GameObject endImage;
	string fullText = "BABS WAS SAFELY RESCUED AND MAX WAS PUNISHED. ";
	string fullText2 = "EVERYTHING HAS ONCE AGAIN RETURNED TO ITS TRANQUIL WAYS. ";
	string fullText3 = "THE END! ";
	public string currentText = string.Empty;

	// Start is called before the first frame update
	void Start()
    {
		endImage.SetActive(false);
		fadeScreen4.SetActive(false);
		fadeAll1.SetActive(false);
		fadeAll2.SetActive(false);
		// Line spacing is 2 for the first line and is set back to 1 in ShowText2 before the second
		// line types.
		textField.lineSpacing = 2;
		StartCoroutine("ShowText1");
    }

	IEnumerator ShowText1()
	{
		yield return new WaitForSeconds(1);
		fadeScreen1.GetComponent<Animator>().SetTrigger("fade");
		// Destroy is delayed 0.3 seconds, so the overlay is removed only after its fade trigger
		// has been set.
		Destroy(fadeScreen1, 0.3f);

		for (int i = 0; i < fullText.Length; i++)
		{
			currentText = fullText.Substring(0, i);
			textField.text = currentText;
			yield return new WaitForSeconds(0.05f);
		}
	}

	IEnumerator ShowText2()
	{
		yield return new WaitForSeconds(2);
		fadeScreen2.GetComponent<Animator>().SetTrigger("fade");
		Destroy(fadeScreen2, 0.3f);
		fadeScreen3.GetComponent<Animator>().SetTrigger("fade");
		Destroy(fadeScreen3, 0.3f);
		textField.lineSpacing = 1;

		for (int i = 0; i < fullText2.Length; i++)
		{
			currentText = fullText2.Substring(0, i);
			textField.text = currentText;
			yield return new WaitForSeconds(0.05f);
		}
	}

	IEnumerator ShowText3()
	{
		yield return new WaitForSeconds(2);
		fadeAll1.SetActive(true);
		yield return new WaitForSeconds(1);
		fadeScreen4.SetActive(true);
		yield return new WaitForSeconds(0.2f);
		endImage.SetActive(true);
		yield return new WaitForSeconds(1);
		fadeScreen4.GetComponent<Animator>().SetTrigger("fade");
		Destroy(fadeScreen4, 0.3f);

		yield return new WaitForSeconds(1);
		// Typed at 0.5 seconds per letter, ten times slower than the earlier lines. "THE END! "
		// has 9 characters, so the last prefix, "THE END!", appears after eight waits, about 4
		// seconds.
		for (int i = 0; i < fullText3.Length; i++)
		{
			currentText = fullText3.Substring(0, i);
			textField2.text = currentText;
			yield return new WaitForSeconds(0.5f);
		}
	}

	/// <summary>
	/// Started by Update once "THE END!" is complete. It waits 2 seconds, shows the final overlay,
	/// and loads MainScreen 1.5 seconds later.
	/// </summary>
	IEnumerator EndFade()
	{
		yield return new WaitForSeconds(2);
		fadeAll2.SetActive(true);
		yield return new WaitForSeconds(1.5f);
		SceneManager.LoadSceneAsync("MainScreen");
	}

    // Update is called once per frame
    void Update()
    {
        if(currentText == "BABS WAS SAFELY RESCUED AND MAX WAS PUNISHED.")
		{
			currentText = string.Empty;
			StartCoroutine("ShowText2");
		}

		if(currentText == "EVERYTHING HAS ONCE AGAIN RETURNED TO ITS TRANQUIL WAYS.")
		{
			currentText = string.Empty;
			StartCoroutine("ShowText3");
		}

		if(currentText == "THE END!")
		{
			currentText = string.Empty;
			StartCoroutine("EndFade");
		}
    }
}
