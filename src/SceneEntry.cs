/*
 * Runs a level's opening sequence. The entrance shows with its two child animators paused, "get
 * ready" appears after half a second for one second, then the animators play and the entrance
 * hides half a second later. Every frame it copies the carrot and life counts into their texts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SceneEntry : MonoBehaviour
{
    public GameObject enterance;
    public GameObject getReady;
    public Text carrotText;
    public Text lifeText;

    void Start()
    {
        enterance.SetActive(true);
        getReady.SetActive(false);
        // Child order matters: the first two children must each carry an Animator.
        enterance.transform.GetChild(0).GetComponent<Animator>().enabled = false;
        enterance.transform.GetChild(1).GetComponent<Animator>().enabled = false;

        StartCoroutine("StartLevel");
    }

    void Update()
    {
        carrotText.text = Controller2D.carrotCount.ToString();
        lifeText.text = Controller2D.lifeCount.ToString();
    }

    IEnumerator StartLevel()
    {
        yield return new WaitForSeconds(0.5f);

        getReady.SetActive(true);
        yield return new WaitForSeconds(1f);
        getReady.SetActive(false);
        enterance.transform.GetChild(0).GetComponent<Animator>().enabled = true;
        enterance.transform.GetChild(1).GetComponent<Animator>().enabled = true;

        yield return new WaitForSeconds(0.5f);
        enterance.SetActive(false);
    }
}
