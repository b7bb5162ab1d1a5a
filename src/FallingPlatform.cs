using UnityEngine;

public class FallingPlatform : MonoBehaviour
{
	[SerializeField] PlatformController controller; //controller used in platform follower
	[SerializeField] float speedY; // falling speed
	bool fall; // to check if platform needs to fall
	
    // Start is called before the first frame update
    void Start()
    {
		fall = false;
    }

    // Update is called once per frame
    void Update()
    {
		if (fall)
		{
			// The speed decreases by 10 units/s each second, e.g. from 0 it reaches -10 after 1 s
			// and -20 after 2 s.
			speedY -= 10f * Time.deltaTime;
			controller.move.y = speedY;
		}
    }

	private void OnCollisionEnter2D(Collision2D other)
	{
		if(other.gameObject.tag =="Player")
		{
			fall = true;
		}
	}
}
