/*
 * Runs the closing transition when any of the four characters dies or the level is cleared. A
 * blackout and a mask are shown, and the mask follows the player while shrinking to zero. When it
 * reaches zero, a death costs a life, saves it, and then reloads the level or goes to GameOver. A
 * clear instead advances the saved level or stage and loads the next scene after three seconds.
 * canGetData makes that end step happen once per scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeathManager : MonoBehaviour
{
    public GameObject blackOut;
    public GameObject mask;
    /// <summary>
    /// Update keeps reaching the end step every frame while the mask stays at zero; this flag lets
    /// that step run only once.
    /// </summary>
    bool canGetData;

    void Start()
    {
        canGetData = true;
        blackOut.SetActive(false);
        mask.SetActive(false);
        Exit.levelCleared = false;
    }

    void Update()
    {
        if (BusterBunny.isDead || PluckyDuck.isDead || DizzyDevil.isDead || Furrball.isDead)
        {
            // Restores the carrot count from the save every frame while dead, dropping carrots
            // picked up since the last save.
            Controller2D.carrotCount = SaveData.LoadGame().carrotCount;
            blackOut.SetActive(true);
            mask.SetActive(true);

            if (GameObject.FindGameObjectWithTag("Player"))
            {
                mask.transform.position = GameObject.FindGameObjectWithTag("Player").transform.position;

                // MoveTowards moves the scale vector at most 1.5 units per second. From (1,1,1),
                // length about 1.73, it reaches zero in about 1.15 s, and it returns the target
                // exactly, so the equality check below holds.
                mask.transform.localScale = Vector3.MoveTowards(mask.transform.localScale, new Vector3(0, 0, 0), 1.5f * Time.deltaTime);

                if (mask.transform.localScale == new Vector3(0, 0, 0) && canGetData)
                {
                    // The life is taken and stored once; Restart then reads the saved count.
                    Controller2D.lifeCount--;
                    GameObject.Find("PlayerManager").GetComponent<SaveManager>().SaveLife();
                    StartCoroutine("Restart");
                    canGetData = false;
                }
            }
        }

        else if (Exit.levelCleared)
        {
            blackOut.SetActive(true);
            mask.SetActive(true);

            if (GameObject.FindGameObjectWithTag("Player"))
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>().enabled = false;

                mask.transform.position = GameObject.FindGameObjectWithTag("Player").transform.position;
                mask.transform.localScale = Vector3.MoveTowards(mask.transform.localScale, new Vector3(0, 0, 0), 1.5f * Time.deltaTime);

                if (mask.transform.localScale == new Vector3(0, 0, 0) && canGetData)
                {
                    SaveManager data = GameObject.Find("PlayerManager").GetComponent<SaveManager>();

                    // A normal level advances levelNo. A boss stage advances the stage and resets
                    // the level to 1. A key stage leaves both unchanged.
                    if (!Exit.bossStage && !Exit.keyStage)
                    {
                        data.levelNo++;
                    }

                    else if (Exit.bossStage)
                    {
                        data.levelNo = 1;
                        data.stageNo++;
                    }

                    SaveData.SaveGame(data);

                    StartCoroutine("Delay");
                    canGetData = false;
                }
            }

            // Only the first character found in this order is disabled, which stops its script
            // during the transition.
            if (GameObject.Find("BusterBunny"))
            {
                GameObject.Find("BusterBunny").GetComponent<BusterBunny>().enabled = false;
            }

            else if (GameObject.Find("PluckyDuck"))
            {
                GameObject.Find("PluckyDuck").GetComponent<PluckyDuck>().enabled = false;
            }

            else if (GameObject.Find("DizzyDevil"))
            {
                GameObject.Find("DizzyDevil").GetComponent<DizzyDevil>().enabled = false;
            }

            else if (GameObject.Find("Furrball"))
            {
                GameObject.Find("Furrball").GetComponent<Furrball>().enabled = false;
            }
        }
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(3);

        SaveManager data = GameObject.Find("PlayerManager").GetComponent<SaveManager>();

        // Example: after a normal clear levelNo is 2 or more, so SceneLoader loads. After a boss
        // clear levelNo is 1 and keyStage is false, so Companion loads. A key stage with levelNo 1
        // goes to SceneLoader.
        if(data.levelNo != 1)
        {
            SceneManager.LoadSceneAsync("SceneLoader");
        }

        else if(data.levelNo == 1 && !Exit.keyStage)
        {
            SceneManager.LoadSceneAsync("Companion");
        }

        else if(data.levelNo == 1 && Exit.keyStage)
        {
            SceneManager.LoadSceneAsync("SceneLoader");
        }      
    }

    IEnumerator Restart()
    {
        yield return new WaitForSeconds(1);

        // Reads lifeCount from the save rather than from Controller2D. At 0 the game goes to
        // GameOver; otherwise the current scene reloads.
        if (SaveData.LoadGame().lifeCount > 0)
        {
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
        }

        else
        {
            SceneManager.LoadSceneAsync("GameOver");
        }
    }
}
