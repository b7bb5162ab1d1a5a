/*
 * Keeps the player's progress in public fields and mirrors it to disk: Start loads the save file
 * into the fields when it exists, or writes the current values out as the first save. Every public
 * method changes some fields and then calls SaveData.SaveGame with this object. The companion
 * choices also open SceneLoader, and the Save methods copy static counters from Controller2D.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SaveManager : MonoBehaviour
{
    //Llaves recogidas
    public int keyNo;

    //Mundos jugados

    public int stageNo;
    public int levelNo;
    public int companionNo;
    public int transformNo;

    //Monedas del nivel
    public int carrotCount;

    //Vidas del nivel
    public int lifeCount;

    //Score total
    public int score;

    GameData data;

    // Start is called before the first frame update
    void Start()
    {
        // This path has to match the one SaveData writes, otherwise an existing save would be
        // overwritten with the inspector values.
        if (File.Exists(Application.persistentDataPath + "/save.rag"))
        {
            data = SaveData.LoadGame();

            stageNo = data.stageNo;
            levelNo = data.levelNo;
            companionNo = data.companionNo;
            transformNo = data.transformNo;
            keyNo = data.keyNo;
            carrotCount = data.carrotCount;
            lifeCount = data.lifeCount;
            score = data.score;


        }

        else
        {
            SaveData.SaveGame(this);
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void NewGame()
    {
        //Stage uno y sin monedas
        stageNo = 1;
        // A new game starts at stage 1, level 1 with three lives; GameFinished instead zeroes
        // every field, lives included.
        levelNo = 1;
        carrotCount = 0;
        keyNo = 0;
        companionNo = 0;
        transformNo = 0;
        lifeCount = 3;
        score = 0;
        SaveData.SaveGame(this);
    }

    public void GameFinished()
    {
        stageNo = 0;
        levelNo = 0;
        carrotCount = 0;
        keyNo = 0;
        companionNo = 0;
        transformNo = 0;
        lifeCount = 0;
        score = 0;
        SaveData.SaveGame(this);
    }

    public void PluckyDuck()
    {
        transformNo = 0;
        // companionNo 1, 2 or 3 picks the companion, and each choice clears transformNo.
        companionNo = 1;
        SaveData.SaveGame(this);
        SceneManager.LoadSceneAsync("SceneLoader");
    }

    public void DizzyDevil()
    {
        transformNo = 0;
        companionNo = 2;
        SaveData.SaveGame(this);
        SceneManager.LoadSceneAsync("SceneLoader");
    }

    public void Furrball()
    {
        transformNo = 0;
        companionNo = 3;
        SaveData.SaveGame(this);
        SceneManager.LoadSceneAsync("SceneLoader");
    }

    public void TransformPlayer()
    {
        // Toggles between 0 and 1; any other value stays as it is but is still saved.
        if(transformNo == 0)
        {
            transformNo = 1;
        }

        else if (transformNo == 1)
        {
            transformNo = 0;
        }

        SaveData.SaveGame(this);
    }

    //Key data 

    public void SaveKey()
    {
        keyNo = Controller2D.keyNo;
        SaveData.SaveGame(this);
    }

    public void ResetKey()
    {
        keyNo = 0;
        SaveData.SaveGame(this);
    }

    public void KeyDoor()
    {
        // Jumps to stage 5, level 1 without touching keys or the other counters.
        stageNo = 5;
        levelNo = 1;
        SaveData.SaveGame(this);
    }


    //Carrot Data

    public void SaveCarrot()
    {
        carrotCount = Controller2D.carrotCount;
        SaveData.SaveGame(this);
    }

    //Vidas

    public void SaveLife()
    {
        lifeCount = Controller2D.lifeCount;
        SaveData.SaveGame(this);
    }

    public void SaveScore()
    {
        score = Controller2D.score;
        SaveData.SaveGame(this);
    }
}
