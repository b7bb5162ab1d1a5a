using UnityEngine;

public class KeyDoor : MonoBehaviour
{
	public GameObject door;
    // Start is called before the first frame update
    void Start()
    {
		door.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // The door turns on once keyNo equals exactly 5. It is never switched off here.
        if(Controller2D.keyNo == 5)
		{
			door.SetActive(true);
		}
    }
}
