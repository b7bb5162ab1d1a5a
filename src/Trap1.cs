using UnityEngine;

/// <summary>
/// Stays still with no gravity until the player is seen under it, then falls.
/// </summary>
public class Trap1 : MonoBehaviour
{
    bool playerFound;

    public float offSet;

    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Rigidbody2D>().gravityScale = 0;
    }

    // Update is called once per frame
    void Update()
    {
        int layerMask = LayerMask.GetMask("Player");
        // The ray starts offSet units to the left of the trap, so it can drop ahead of the player.
        playerFound = Physics2D.Raycast(new Vector3(transform.position.x - offSet, transform.position.y), -Vector3.up, 20, layerMask);
        Debug.DrawRay(new Vector3(transform.position.x - offSet, transform.position.y), -Vector3.up, Color.green);

        if(playerFound)
        {
            // Gravity is never set back to zero, so after one detection the trap falls for good.
            GetComponent<Rigidbody2D>().gravityScale = 2;
        }

    }
}
