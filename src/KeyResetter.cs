using UnityEngine;

public class KeyResetter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
		// This runs once when the scene starts and clears saved key progress through SaveManager.
		GameObject.Find("PlayerManager").GetComponent<SaveManager>().ResetKey();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
