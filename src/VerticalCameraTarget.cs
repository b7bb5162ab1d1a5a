using UnityEngine;

public class VerticalCameraTarget : MonoBehaviour {

	public GameObject target;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		// Follows the target vertically only; x is kept and z is forced to 0.
		transform.position = new Vector3 (transform.position.x, target.transform.position.y, 0);
	}
}
