/*
 * Shows and hides the on-screen controls and HUD every frame from static game state: each
 * character's isDead, inWater and tornado flags, the pause and level-clear flags, and the saved
 * "controllerNo" preference. Start picks joystick or arrow keys once. Update repeats that choice
 * while play is live, chooses power buttons by which character objects exist in the scene by name,
 * and swaps them for the tornado button while a character is in water. A death, pause or cleared
 * level hides the whole set instead.
 */
using UnityEngine;

public class ControllerManager : MonoBehaviour
{
    //Controller Settings
    public GameObject joystick;
    public GameObject arrowKeys;
    public GameObject jumpButton;

    //Power Settings
    public GameObject flyButton;
    public GameObject sprintButton;
    public GameObject spinButton;

    public GameObject tornadoButton;

    //UI
    public GameObject healthBar;
    public GameObject carrotBar;
    public GameObject powerBar;

    private void Start()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so arrow keys are the default and any
        // nonzero stored value selects the joystick.
        if (PlayerPrefs.GetInt("controllerNo") == 0)
        {
            joystick.SetActive(false);
            arrowKeys.SetActive(true);
        }
        else
        {
            joystick.SetActive(true);
            arrowKeys.SetActive(false);
        }
    }

    private void Update()
    {
        //Used to disable / enable buttons on canvas

        if (!BusterBunny.isDead && !PluckyDuck.isDead && !DizzyDevil.isDead && !Furrball.isDead)
        {
            if (!Exit.levelCleared && !PausePlay.paused)
            {
                //Controllers
                if (PlayerPrefs.GetInt("controllerNo") == 0)
                {
                    joystick.SetActive(false);
                    arrowKeys.SetActive(true);
                }
                else
                {
                    joystick.SetActive(true);
                    arrowKeys.SetActive(false);
                }

                jumpButton.SetActive(true);

                //When outside water
                if (!BusterBunny.inWater && !DizzyDevil.inWater && !PluckyDuck.inWater && !Furrball.inWater)
                {
                    //Sets up buttons for powers, since other characters replace these powers
                    if (GameObject.Find("DizzyDevil") == null)
                    {
                        sprintButton.SetActive(true);
                        spinButton.SetActive(false);
                    }
                    else
                    {
                        if (DizzyDevil.spinDuration == 3)
                        {
                            spinButton.SetActive(true);
                        }
                        else
                        {
                            spinButton.SetActive(false);
                        }

                        sprintButton.SetActive(false);
                    }

                    // When flyDuration is strictly between 0 and 3, for example 1.5, none of these
                    // branches runs, so the fly button keeps whatever state it had on the previous
                    // frame.
                    if (GameObject.Find("PluckyDuck") == null)
                    {
                        flyButton.SetActive(false);
                    }
                    else if (PluckyDuck.flyDuration == 3)
                    {
                        flyButton.SetActive(true);
                    }
                    else if (PluckyDuck.flyDuration <= 0)
                    {
                        flyButton.SetActive(false);
                    }

                    //Shows power UI only for characters that have a timed power
                    if (GameObject.Find("DizzyDevil") || GameObject.Find("PluckyDuck"))
                    {
                        powerBar.SetActive(true);
                    }
                    else
                    {
                        powerBar.SetActive(false);
                    }

                    tornadoButton.SetActive(false);
                }
                else
                {
                    flyButton.SetActive(false);
                    spinButton.SetActive(false);
                    sprintButton.SetActive(false);

                    //Finds which character is in water and checks if the tornado is already created or not
                    if (GameObject.Find("BusterBunny"))
                    {
                        if (!BusterBunny.tornadoCreated)
                        {
                            tornadoButton.SetActive(true);
                        }
                        else
                        {
                            tornadoButton.SetActive(false);
                        }
                    }
                    else if (GameObject.Find("PluckyDuck"))
                    {
                        if (!PluckyDuck.tornadoCreated)
                        {
                            tornadoButton.SetActive(true);
                        }
                        else
                        {
                            tornadoButton.SetActive(false);
                        }
                    }
                    else if (GameObject.Find("DizzyDevil"))
                    {
                        if (!DizzyDevil.tornadoCreated)
                        {
                            tornadoButton.SetActive(true);
                        }
                        else
                        {
                            tornadoButton.SetActive(false);
                        }
                    }
                    else if (GameObject.Find("Furrball"))
                    {
                        if (!Furrball.tornadoCreated)
                        {
                            tornadoButton.SetActive(true);
                        }
                        else
                        {
                            tornadoButton.SetActive(false);
                        }
                    }
                }

                //UI to display
                healthBar.SetActive(true);
                carrotBar.SetActive(true);
            }
            else
            {
                //If level is cleared/paused, remove all buttons to interact with
                flyButton.SetActive(false);
                powerBar.SetActive(false);
                arrowKeys.SetActive(false);
                joystick.SetActive(false);
                jumpButton.SetActive(false);
                spinButton.SetActive(false);
                sprintButton.SetActive(false);
                tornadoButton.SetActive(false);
                healthBar.SetActive(false);
                carrotBar.SetActive(false);
            }
        }
        else
        {
            //If player is dead, the UI is set to disappear
            flyButton.SetActive(false);
            powerBar.SetActive(false);
            arrowKeys.SetActive(false);
            joystick.SetActive(false);
            jumpButton.SetActive(false);
            spinButton.SetActive(false);
            sprintButton.SetActive(false);
            tornadoButton.SetActive(false);
            healthBar.SetActive(false);
            carrotBar.SetActive(false);

        }
    }
}
