using UnityEngine;

/// <summary>
/// Thrown up and to the left once when spawned; after that physics moves it.
/// </summary>
public class Baton : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The force is always leftward.
        GetComponent<Rigidbody2D>().AddForce(new Vector2(-150, 250));
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
