/*
 * Shows the saved stage and level, then loads the scene they name one second later. For example,
 * stage 2 and level 3 show "LEVEL 2-3" and load the scene "2-3", so level scenes must be named
 * this way.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    public Text levelText;
    string levelToLoad;

    void Start()
    {
        GameData data = SaveData.LoadGame();

        levelToLoad = data.stageNo.ToString() + "-" + data.levelNo.ToString();

        levelText.text = "LEVEL " + levelToLoad;

        StartCoroutine("Load");
    }

    void Update()
    {
    }

    IEnumerator Load()
    {
        yield return new WaitForSeconds(1f);

        SceneManager.LoadSceneAsync(levelToLoad);
    }
}
