using UnityEngine;

public class Platform63 : MonoBehaviour
{
	[SerializeField] PlatformController controller; //controller for platform follower
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
		// Once the platform reaches y = 21.26 it stops. If the player touches it again, it
		// restarts the upward move.
		if(transform.position.y >= 21.26f) //once it reches a certain point, stop
		{
			controller.move = new Vector3(0, 0, 0);
		}	
    }

	private void OnCollisionEnter2D(Collision2D other)
	{
		if (other.gameObject.tag == "Player")
		{
			// The platform rises at 1.5 units/s after the player touches it.
			controller.move = new Vector3(0, 1.5f, 0); //start moving upon colliding the player
		}
	}
}
