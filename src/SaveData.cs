using System.IO;
using UnityEngine;

/// <summary>
/// Reads and writes the game state as JSON in save.rag under the persistent data path.
/// </summary>
public static class SaveData
{
   public static void SaveGame(SaveManager save)
    {
        //La ruta
        string path = Application.persistentDataPath + "/save.rag";
            
        //Informacion que vamos a guardar
        GameData data = new GameData(save);
            
        //Convierte la informacion a texto y la guarda en el archivo
        File.WriteAllText(path, JsonUtility.ToJson(data));
    }
    public static GameData LoadGame()
    {
        //Verifica si el archivo existe
        string path = Application.persistentDataPath + "/save.rag";

        if (File.Exists(path))
        {
            //Lee la información en el archivo
            return JsonUtility.FromJson<GameData>(File.ReadAllText(path));
        }

        else 
        {
            // Callers get null when no save exists and must check for it before reading fields.
            return null;
        } 

    }
}
