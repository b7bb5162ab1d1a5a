/*
 * Drives the on-screen direction pad, whose press and release handlers set static flags that other
 * code reads through the class and swap each button between its normal and pressed sprite. Start
 * clears the flags and lays the pad out from PlayerPrefs. The down button has two roles, chosen by
 * the four characters' static inWater flags: out of water it is a grounded press that also sets
 * left or right from the player's facing, and in water it is plain downward movement, like the up
 * button.
 */
using UnityEngine;
using UnityEngine.UI;

public class Direction : MonoBehaviour {

    //variables
    public static bool dirLeft, dirRight, dirDown, dirDown2, dirUp;

    /// <summary>
    /// The array is indexed 0 left, 1 right, 2 down and 3 up. Every handler below relies on this
    /// order, so the inspector array must keep it.
    /// </summary>
    public GameObject[] button;
    public Sprite leftNormal, leftPressed, rightNormal, rightPressed, downNormal, downPressed, upNormal, upPressed;

    void Start () {
        dirDown2 = dirUp = dirDown = dirRight = dirLeft = false;

        button[0].GetComponent<Image>().sprite = leftNormal;
        button[1].GetComponent<Image>().sprite = rightNormal;

        button[2].GetComponent<Image>().sprite = downNormal;
        button[3].GetComponent<Image>().sprite = upNormal;

        //gets the button pos and alpha values from player prefs
        if (PlayerPrefs.GetInt("defaultNo") == 0) {
            button[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(-47.5f, -39.4f);
            button[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(53.3f, -39.4f);
            button[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(597.9001f, 11.1f);

            for (int i = 0; i < button.Length; i++)
            {
                Color imageAlpha = button[i].GetComponent<Image>().color;
                imageAlpha.a = .6f;
                button[i].GetComponent<Image>().color = imageAlpha;
            }
        }
        else
        {
            button[0].GetComponent<RectTransform>().anchoredPosition = new Vector2(PlayerPrefs.GetFloat("leftDirPosX"), PlayerPrefs.GetFloat("leftDirPosY"));
            button[1].GetComponent<RectTransform>().anchoredPosition = new Vector2(PlayerPrefs.GetFloat("rightDirPosX"), PlayerPrefs.GetFloat("rightDirPosY"));
            button[2].GetComponent<RectTransform>().anchoredPosition = new Vector2(PlayerPrefs.GetFloat("downDirPosX"), PlayerPrefs.GetFloat("downDirPosY"));

            for (int i = 0; i < button.Length; i++)
            {
                Color imageAlpha = button[i].GetComponent<Image>().color;
                imageAlpha.a = PlayerPrefs.GetFloat("sliderValue");
                button[i].GetComponent<Image>().color = imageAlpha;
            }
        }
    }

    //button entered and exits
    public void DirRightEnter()
    {
        dirRight = true;
        button[1].GetComponent<Image>().sprite = rightPressed;
    }

    public void DirRightExit()
    {
        dirRight = false;
        button[1].GetComponent<Image>().sprite = rightNormal;
    }

    public void DirLeftEnter()
    {
        dirLeft = true;
        button[0].GetComponent<Image>().sprite = leftPressed;
    }

    public void DirLeftExit()
    {
        dirLeft = false;
        button[0].GetComponent<Image>().sprite = leftNormal;
    }

    public void DirDownDown()
    {
        if (!BusterBunny.inWater && !DizzyDevil.inWater && !PluckyDuck.inWater && !Furrball.inWater)
        {
            // Pressing while airborne does nothing, not even the sprite change.
            if (GameObject.FindGameObjectWithTag("Player").GetComponent<Controller2D>().collisions.below)
            {
                dirDown2 = true;
                button[2].GetComponent<Image>().sprite = downPressed;

                // A localScale.x of exactly 1 counts as facing right. Any other value, such as -1,
                // sets dirLeft instead, so the down press also carries the facing direction.
                if (GameObject.FindGameObjectWithTag("Player").transform.localScale.x == 1)
                {
                    dirRight = true;
                    dirLeft = false;
                }
                else
                {
                    dirLeft = true;
                    dirRight = false;
                }
            }
        }
    }

    public void DirDownUp()
    {
        // This clears only on land, matching DirDownDown, and it also drops the dirLeft and
        // dirRight flags that DirDownDown set.
        if (!BusterBunny.inWater && !DizzyDevil.inWater && !PluckyDuck.inWater && !Furrball.inWater)
        {
            button[2].GetComponent<Image>().sprite = downNormal;
            dirDown2 = false;
            dirLeft = false;
            dirRight = false;
        }
    }

    public void DirDownEnter()
    {
        // The water handlers act only while some character is in water and the land handlers only
        // while none is, so only one pair responds at any moment.
        if (BusterBunny.inWater || PluckyDuck.inWater || DizzyDevil.inWater || Furrball.inWater)
        {
            dirDown = true;
            button[2].GetComponent<Image>().sprite = downPressed;
        }
    }

    public void DirDownExit()
    {
        if (BusterBunny.inWater || PluckyDuck.inWater || DizzyDevil.inWater || Furrball.inWater)
        {
            dirDown = false;
            button[2].GetComponent<Image>().sprite = downNormal;
        }
    }

    public void DirUpEnter()
    {
        if (BusterBunny.inWater || PluckyDuck.inWater || DizzyDevil.inWater || Furrball.inWater)
        {
            dirUp = true;
            button[3].GetComponent<Image>().sprite = upPressed;
        }
    }

    public void DirUpExit()
    {
        // Unlike DirUpEnter, this clears without a water check, so leaving the water while holding
        // up still releases it.
        dirUp = false;
        button[3].GetComponent<Image>().sprite = upNormal;
    }
}
