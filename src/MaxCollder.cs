using UnityEngine;

public class MaxCollder : MonoBehaviour
{

	public GameObject leftCol;
	public GameObject rightCol;
	public GameObject enemyLeftCol;
	public GameObject enemyRightCol; //colliders for confiner when using boss key

	// Start is called before the first frame update
	void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		// The player and enemy walls are pinned to the left and right screen edges every frame.
		// Each wall keeps its own height, and the right edge mirrors the left around x = 0.
		Vector3 bounds = Camera.main.ScreenToWorldPoint(Vector3.zero);
		leftCol.transform.position = new Vector3(bounds.x, leftCol.transform.position.y, 0);
		enemyLeftCol.transform.position = new Vector3(bounds.x, enemyLeftCol.transform.position.y, 0);
		rightCol.transform.position = new Vector3(-bounds.x, rightCol.transform.position.y, 0);
		enemyRightCol.transform.position = new Vector3(-bounds.x, enemyRightCol.transform.position.y, 0);
	}
}
