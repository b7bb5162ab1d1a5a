using UnityEngine;

public class Collider63 : MonoBehaviour
{
	public GameObject leftCol;
	public GameObject rightCol;

	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		// ScreenToWorldPoint(0,0) gives the bottom-left corner. The right wall mirrors its x
		// around 0, so the camera is assumed to be centred on x = 0.
		Vector3 bounds = Camera.main.ScreenToWorldPoint(Vector3.zero);
		leftCol.transform.position = new Vector3(bounds.x, leftCol.transform.position.y, 0);
		// Each wall keeps its own height.
		rightCol.transform.position = new Vector3(-bounds.x, rightCol.transform.position.y, 0);
	}
}
