/*
 * Lets the player move the on-screen control buttons on a layout screen, three pages at a time.
 * Each frame, Update shows the page label and which of jump, fly, sprint, spin and tornado are
 * visible, and enables or disables the page arrows. Each position method moves one button to the
 * cursor's world point and clears ButtonPrefs.saved. Because saved is cleared, ButtonPrefs.Back
 * shows its warning before leaving.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonPositions : MonoBehaviour
{
    /// <summary>
    /// World-space points from the last placement of each button. They are static, so they hold the
    /// latest value across every instance of this component, and each stays at zero until its
    /// method is first called.
    /// </summary>
    public static Vector3 jumpPos;
    public static Vector3 sprintPos;
    public static Vector3 spinPos;
    public static Vector3 tornadoPos;
    public static Vector3 dirLeftPos;
    public static Vector3 dirRightPos;
    public static Vector3 dirDownPos;
    public static Vector3 flyPos;

    [Header("Game Buttons")]
    public GameObject jumpButton;
    public GameObject sprintButton;
    public GameObject spinButton;
    public GameObject tornadoButton;
    public GameObject dirLeft;
    public GameObject dirRight;
    public GameObject dirDown;
    public GameObject flyButton;

    [Header("Page Buttons")]
    public Text pageText;
    public Button pageButtonLeft;
    public Button pageButtonRight;
    /// <summary>
    /// Current page, set to 1 in Start. PageUp and PageDown change it without a bound check. A
    /// value outside 1 to 3 makes Update skip every branch, so the buttons keep their last state.
    /// </summary>
    int pageNo;

    private void Start()
    {
        pageNo = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // This runs every frame, so a page change shows at once. For example, pageNo 2 gives "PAGE
        // 2/3", both arrows enabled, jump, fly and spin shown, and sprint and tornado hidden. The
        // direction buttons are never toggled here.
        pageText.text = "PAGE " + pageNo.ToString() + "/3";

        if(pageNo == 1)
        {
            pageButtonLeft.interactable = false;
            pageButtonRight.interactable = true;

            jumpButton.SetActive(true);
            flyButton.SetActive(true);
            sprintButton.SetActive(true);
            spinButton.SetActive(false);
            tornadoButton.SetActive(false);
        }

        else if (pageNo == 2)
        {
            pageButtonLeft.interactable = true;
            pageButtonRight.interactable = true;

            jumpButton.SetActive(true);
            flyButton.SetActive(true);
            sprintButton.SetActive(false);
            spinButton.SetActive(true);
            tornadoButton.SetActive(false);
        }

        else if (pageNo == 3)
        {
            pageButtonRight.interactable = false;
            pageButtonLeft.interactable = true;

            jumpButton.SetActive(true);
            flyButton.SetActive(true);
            sprintButton.SetActive(false);
            spinButton.SetActive(false);
            tornadoButton.SetActive(true);
        }
    }

    public void JumpButtonPosition()
    {
        // Camera.main turns the cursor's screen point into world space, and z is then set to 0 so
        // the button sits on the z 0 plane. The other position methods repeat these three steps
        // for their own button.
        jumpPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        jumpButton.transform.position = new Vector3(jumpPos.x, jumpPos.y, 0);

        ButtonPrefs.saved = false;
    }

    public void SprintButtonPosition()
    {
        sprintPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        sprintButton.transform.position = new Vector3(sprintPos.x, sprintPos.y, 0);

        ButtonPrefs.saved = false;
    }

    public void SpinButtonPosition()
    {
        spinPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        spinButton.transform.position = new Vector3(spinPos.x, spinPos.y, 0);

        ButtonPrefs.saved = false;
    }

    public void TornadoButtonPosition()  
    {
        tornadoPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        tornadoButton.transform.position = new Vector3(tornadoPos.x, tornadoPos.y, 0);

        ButtonPrefs.saved = false;
    }

    public void DirLeftPosition()
    {
        dirLeftPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        dirLeft.transform.position = new Vector3(dirLeftPos.x, dirLeftPos.y, 0);

        ButtonPrefs.saved = false;
    }

    public void DirRightPosition()
    {
        dirRightPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        dirRight.transform.position = new Vector3(dirRightPos.x, dirRightPos.y, 0);

        ButtonPrefs.saved = false;
    }

    public void DirDownPosition()
    {
        dirDownPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        dirDown.transform.position = new Vector3(dirDownPos.x, dirDownPos.y, 0);

        ButtonPrefs.saved = false;
    }

    public void FlyButtonPosition()
    {
        flyPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        flyButton.transform.position = new Vector3(flyPos.x, flyPos.y, 0);

        ButtonPrefs.saved = false;
    }

    /// <summary>
    /// Update disables pageButtonRight on page 3 and pageButtonLeft on page 1.
    /// </summary>
    public void PageUp()
    {
        pageNo++;
    }

    public void PageDown()
    {
        pageNo--;
    }
}
