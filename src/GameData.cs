using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// A serializable copy of SaveManager's fields, so JsonUtility can write them to the file.
/// </summary>
[System.Serializable]
public class GameData 
{
    //Llaves recogidas
    public int keyNo;

    //En que nivel estas
    public int stageNo;
    public int levelNo;

    //Para saber con cuales compañeros has jugado
    public int companionNo;
    public int transformNo;

    //Monedas del nivel
    public int carrotCount;

    //Vidas del nivel
    public int lifeCount;

    //Score Total
    public int score;

    //Extraer la información guardada

    public GameData(SaveManager save)
    {
        stageNo = save.stageNo;
        levelNo = save.levelNo;
        companionNo = save.companionNo;
        transformNo = save.transformNo;
        keyNo = save.keyNo;
        carrotCount = save.carrotCount;
        lifeCount = save.lifeCount;
        score = save.score;
    }
}
