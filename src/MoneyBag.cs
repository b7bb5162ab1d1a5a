using UnityEngine;

/// <summary>
/// Slides at a constant 3 units per second and is gone after 3 s.
/// </summary>
public class MoneyBag : MonoBehaviour
{
    [SerializeField] bool left;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if (left)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(-3, 0);
        }
        else if (!left)
        {
            GetComponent<Rigidbody2D>().velocity = new Vector2(3, 0);
        }

        // Calling this each frame only reschedules destruction; the first call already sets a 3 s
        // limit.
        Destroy(gameObject, 3);
    }
}
