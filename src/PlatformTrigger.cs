using UnityEngine;

public class PlatformTrigger : MonoBehaviour
{
	[SerializeField] PlatformController controller; //platform controller
	float startPosY; //initial location to return to
	bool moveUp; // to check if player is on platform or not
    // Start is called before the first frame update
    void Start()
    {
		moveUp = false;
		startPosY = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
		//constantly move up if not on platform
        if(moveUp)
		{
			// The platform returns to its start height at 0.5 units/s. Its z becomes 0 because the
			// target is built from only x and y.
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, startPosY), 0.5f * Time.deltaTime);
		}
    }

	private void OnCollisionEnter2D(Collision2D other)
	{
		if(other.gameObject.tag == "Player")
		{
			moveUp = false;
			// While the player stands on it, the platform sinks at 0.5 units/s through the
			// controller.
			controller.move.y = -0.5f; //move down if player lands on it
		}
	}

	private void OnCollisionExit2D(Collision2D other)
	{
		if (other.gameObject.tag == "Player")
		{
			// The controller's downward move stops before the direct return movement takes over.
			controller.move.y = 0;
			moveUp = true; //return to initial position once player leaves it
		}
	}
}
