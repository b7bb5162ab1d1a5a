using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Platform43 : MonoBehaviour
{
	[SerializeField] PlatformController controller; //controller to move platform
	[SerializeField] float xDir; //x axis speed
	[SerializeField] float yDir; // y axis speed
	[SerializeField] float delay; //how long the platform will stay on one position

	public bool moveEnd; 

	// Start is called before the first frame update
	void Start()
    {
		moveEnd = true;
    }

    // Update is called once per frame
    void Update()
    {
        // A coroutine is started every frame. Each one flips the direction only if the state has
        // not changed yet, so each phase lasts about delay seconds.
        if(moveEnd)
		{
			controller.move = new Vector3(xDir, yDir, 0);
			StartCoroutine("SetFalse");
		}

		else if (!moveEnd)
		{
			controller.move = new Vector3(-xDir, -yDir, 0);
			StartCoroutine("SetTrue");
		}
	}

	IEnumerator SetFalse()
	{
		yield return new WaitForSeconds(delay);
		if(moveEnd)
		{
			moveEnd = false;
		}	
	}

	IEnumerator SetTrue()
	{
		yield return new WaitForSeconds(delay);
		if(!moveEnd)
		{
			moveEnd = true;
		}
	}
}
