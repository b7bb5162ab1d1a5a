/*
 * Keeps the control layout settings: button anchored positions, an opacity slider and an
 * arrows-or-joystick choice. Start loads these from PlayerPrefs, or uses built-in defaults when no
 * layout is stored. Update applies the slider as alpha to every listed image each frame. Save
 * writes everything back. Back either leaves for MainScreen or raises a warning whose Yes and No
 * buttons act after a one-second animation. The static saved flag is shared with ButtonPositions,
 * so edits made on either component mark the layout unsaved.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonPrefs : MonoBehaviour
{
    public RectTransform jumpButton;
    public RectTransform sprintButton;
    public RectTransform spinButton;
    public RectTransform tornadoButton;
    public RectTransform leftDir;
    public RectTransform rightDir;
    public RectTransform downDir;
    public RectTransform flyButton;
    /// <summary>
    /// Images whose alpha follows the slider every frame; the slider value is used directly as
    /// alpha.
    /// </summary>
    public Image[] buttons;
    public GameObject savedText;
    public GameObject warning;
    public GameObject yes;
    public GameObject no;
    public Slider slider;
    public Text sliderText;
    public Text controllerText;
    public Button leftArrow;
    public Button rightArrow;

    float jumpPosX, jumpPosY;
    float sprintPosX, sprintPosY;
    float spinPosX, spinPosY;
    float tornadoPosX, tornadoPosY;
    float leftDirPosX, leftDirPosY;
    float rightDirPosX, rightDirPosY;
    float downDirPosX, downDirPosY;
    float flyPosX, flyPosY;
    /// <summary>
    /// 0 shows ARROWS and any other value shows JOYSTICK; Left and Right only ever set 0 or 1.
    /// </summary>
    int controllerNo;
    /// <summary>
    /// Save writes this as 1 under "defaultNo". Start treats a stored 0 as no saved layout, and 0
    /// is also what PlayerPrefs.GetInt returns for a missing key.
    /// </summary>
    int defaultNo;
    /// <summary>
    /// ButtonPositions edits and Reset, Left or Right here set this false; Save sets it true. Back
    /// reads it to choose between the warning and leaving.
    /// </summary>
    public static bool saved;
    /// <summary>
    /// Slider value at load or at the last save. Moving the slider does not touch saved, so Back
    /// compares against this value instead.
    /// </summary>
    float sliderStartValue;

    private void Start()
    {
        // Set true before loading, so entering this screen and leaving without changes skips the
        // warning.
        saved = true;

        savedText.SetActive(false);
        warning.SetActive(false);
        // The Yes and No animators stay off until their button is pressed.
        yes.GetComponent<Animator>().enabled = false;
        no.GetComponent<Animator>().enabled = false;

        if (PlayerPrefs.GetInt("defaultNo") == 0) //not saved, so use these values
        {
            // These defaults are the same as in Reset; spin and tornado share sprint's default
            // slot.
            jumpButton.anchoredPosition = new Vector2(-160, 49.6001f);
            sprintButton.anchoredPosition = new Vector2(-55.7998f, 149.7f);
            spinButton.anchoredPosition = new Vector2(-55.7998f, 149.7f);
            tornadoButton.anchoredPosition = new Vector2(-55.7998f, 149.7f);
            leftDir.anchoredPosition = new Vector2(-47.5f, -39.4f);
            rightDir.anchoredPosition = new Vector2(53.3f, -39.4f);
            downDir.anchoredPosition = new Vector2(597.9001f, 11.1f);
            flyButton.anchoredPosition = new Vector2(-261.7f, 49.6001f);
            slider.value = 0.6f;
            controllerNo = 0;
        }

        else //data saved
        {
            // Each key is read as Save stored it; a key missing from storage yields 0, which puts
            // that button at its anchor.
            jumpButton.anchoredPosition = new Vector2(PlayerPrefs.GetFloat("jumpPosX"), PlayerPrefs.GetFloat("jumpPosY"));
            sprintButton.anchoredPosition = new Vector2(PlayerPrefs.GetFloat("sprintPosX"), PlayerPrefs.GetFloat("sprintPosY"));
            spinButton.anchoredPosition = new Vector2(PlayerPrefs.GetFloat("spinPosX"), PlayerPrefs.GetFloat("spinPosY"));
            tornadoButton.anchoredPosition = new Vector2(PlayerPrefs.GetFloat("tornadoPosX"), PlayerPrefs.GetFloat("tornadoPosY"));
            leftDir.anchoredPosition = new Vector2(PlayerPrefs.GetFloat("leftDirPosX"), PlayerPrefs.GetFloat("leftDirPosY"));
            rightDir.anchoredPosition = new Vector2(PlayerPrefs.GetFloat("rightDirPosX"), PlayerPrefs.GetFloat("rightDirPosY"));
            downDir.anchoredPosition = new Vector2(PlayerPrefs.GetFloat("downDirPosX"), PlayerPrefs.GetFloat("downDirPosY"));
            flyButton.anchoredPosition = new Vector2(PlayerPrefs.GetFloat("flyPosX"), PlayerPrefs.GetFloat("flyPosY"));
            slider.value = PlayerPrefs.GetFloat("sliderValue");
            controllerNo = PlayerPrefs.GetInt("controllerNo");
        }

        // Reference value for Back's opacity-change check, taken after the load. Save updates it.
        sliderStartValue = slider.value;
    }

    private void Update()
    {
        // Example: a slider value of 0.6 shows "60%" (F0 rounds to a whole number) and sets each
        // image's alpha to 0.6. Color is a struct, so it is copied, changed and assigned back.
        sliderText.text = (slider.value * 100f).ToString("F0") + "%";

        for (int i = 0; i < buttons.Length; i++)
        {
            Color tempColor = buttons[i].color;
            tempColor.a = slider.value;
            buttons[i].color = tempColor;
        }

        // Shows the controller choice as ButtonPositions shows its page; the arrow that would
        // change nothing is off.
        if (controllerNo == 0)
        {
            controllerText.text = "ARROWS";
            leftArrow.interactable = false;
            rightArrow.interactable = true;
        }
        else
        {
            controllerText.text = "JOYSTICK";
            leftArrow.interactable = true;
            rightArrow.interactable = false;
        }

        // R clears every PlayerPrefs key, not only this screen's. The next Start then finds
        // defaultNo 0 and loads the defaults; the layout on screen does not change now.
        if (Input.GetKeyDown(KeyCode.R))
        {
            PlayerPrefs.DeleteAll();
        }
    }

    /// <summary>
    /// Puts back the same defaults as Start but does not write them. saved goes false, so Back
    /// warns until Save is pressed.
    /// </summary>
    public void Reset()
    {
        jumpButton.anchoredPosition = new Vector2(-160, 49.6001f);
        sprintButton.anchoredPosition = new Vector2(-55.7998f, 149.7f);
        spinButton.anchoredPosition = new Vector2(-55.7998f, 149.7f);
        tornadoButton.anchoredPosition = new Vector2(-55.7998f, 149.7f);
        leftDir.anchoredPosition = new Vector2(-47.5f, -39.4f);
        rightDir.anchoredPosition = new Vector2(53.3f, -39.4f);
        downDir.anchoredPosition = new Vector2(597.9001f, 11.1f);
        flyButton.anchoredPosition = new Vector2(-261.7f, 49.6001f);
        slider.value = 0.6f;
        controllerNo = 0;
        saved = false;
    }

    public void Save()
    {
        // The current anchored positions are copied into fields, then every value is written under
        // the keys Start reads; defaultNo 1 marks that a stored layout exists.
        jumpPosX = jumpButton.anchoredPosition.x;
        jumpPosY = jumpButton.anchoredPosition.y;

        sprintPosX = sprintButton.anchoredPosition.x;
        sprintPosY = sprintButton.anchoredPosition.y;

        spinPosX = spinButton.anchoredPosition.x;
        spinPosY = spinButton.anchoredPosition.y;

        tornadoPosX = tornadoButton.anchoredPosition.x;
        tornadoPosY = tornadoButton.anchoredPosition.y;

        leftDirPosX = leftDir.anchoredPosition.x;
        leftDirPosY = leftDir.anchoredPosition.y;

        rightDirPosX = rightDir.anchoredPosition.x;
        rightDirPosY = rightDir.anchoredPosition.y;

        downDirPosX = downDir.anchoredPosition.x;
        downDirPosY = downDir.anchoredPosition.y;

        flyPosX = flyButton.anchoredPosition.x;
        flyPosY = flyButton.anchoredPosition.y;

        defaultNo = 1;
        PlayerPrefs.SetInt("defaultNo", defaultNo);
        PlayerPrefs.SetFloat("jumpPosX", jumpPosX);
        PlayerPrefs.SetFloat("jumpPosY", jumpPosY);
        PlayerPrefs.SetFloat("sprintPosX", sprintPosX);
        PlayerPrefs.SetFloat("sprintPosY", sprintPosY);
        PlayerPrefs.SetFloat("spinPosX", spinPosX);
        PlayerPrefs.SetFloat("spinPosY", spinPosY);
        PlayerPrefs.SetFloat("tornadoPosX", tornadoPosX);
        PlayerPrefs.SetFloat("tornadoPosY", tornadoPosY);
        PlayerPrefs.SetFloat("leftDirPosX", leftDirPosX);
        PlayerPrefs.SetFloat("leftDirPosY", leftDirPosY);
        PlayerPrefs.SetFloat("rightDirPosX", rightDirPosX);
        PlayerPrefs.SetFloat("rightDirPosY", rightDirPosY);
        PlayerPrefs.SetFloat("downDirPosX", downDirPosX);
        PlayerPrefs.SetFloat("downDirPosY", downDirPosY);
        PlayerPrefs.SetFloat("flyPosX", flyPosX);
        PlayerPrefs.SetFloat("flyPosY", flyPosY);
        PlayerPrefs.SetFloat("sliderValue", slider.value);
        PlayerPrefs.SetInt("controllerNo", controllerNo);

        // Shows the saved text for one second. sliderStartValue and saved are updated after this
        // call, so Back sees no pending change.
        StartCoroutine("SaveText");

        sliderStartValue = slider.value;
        saved = true;
    }

    public void Back()
    {
        // Example: the screen loads at 0.6, the slider moves to 0.8, and Back is pressed without
        // saving: saved turns false and the warning appears. Moving back to exactly 0.6 before
        // pressing Back counts as unchanged.
        if (slider.value != sliderStartValue)
        {
            saved = false;
        }

        if (!saved)
        {
            warning.SetActive(true);
        }
        
        else
        {
            // Leaves only when nothing is pending; otherwise the warning panel offers Yes and No.
            SceneManager.LoadSceneAsync("MainScreen");
        }
    }

    public void Right()
    {
        controllerNo = 1;
        saved = false;
    }

    public void Left()
    {
        controllerNo = 0;
        saved = false;
    }

    /// <summary>
    /// Yes leaves for MainScreen after one second without calling Save, so unsaved edits are not
    /// written.
    /// </summary>
    public void Yes()
    {
        yes.GetComponent<Animator>().enabled = true;

        StartCoroutine("YesDelay");
    }

    /// <summary>
    /// No keeps the player on this screen: after one second the warning hides and its animator is
    /// switched off for next time.
    /// </summary>
    public void No()
    {
        no.GetComponent<Animator>().enabled = true;

        StartCoroutine("NoDelay");
    }

    IEnumerator SaveText()
    {
        savedText.SetActive(true);
        yield return new WaitForSeconds(1);
        savedText.SetActive(false);
    }

    IEnumerator YesDelay()
    {
        // The one-second wait lets the button animation play before the scene load starts.
        yield return new WaitForSeconds(1);
        SceneManager.LoadSceneAsync("MainScreen");
        yes.GetComponent<Animator>().enabled = false;
    }

    IEnumerator NoDelay()
    {
        yield return new WaitForSeconds(1);
        warning.SetActive(false);
        no.GetComponent<Animator>().enabled = false;
    }
}
