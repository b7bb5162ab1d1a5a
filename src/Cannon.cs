using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires a money bag once when the player crosses a horizontal ray. Each frame Update casts a
/// 5-unit ray to the left or right from a point offSet below the cannon. On the first hit it plays
/// a sound, shows the muzzle effect, spawns the bag at the cannon and sets isCreated. SetFalse
/// hides the effect 0.3 s later.
/// </summary>
public class Cannon : MonoBehaviour
{
    [SerializeField] GameObject cannonEffect;
    [SerializeField] float offSet;
    [SerializeField] bool left;
    [SerializeField] GameObject bag;
    [SerializeField] AudioClip cannonClip;

    bool playerFound;
    bool isCreated;

    
    // Start is called before the first frame update
    void Start()
    {
        cannonEffect.SetActive(false);
        isCreated = false;
    }

    // Update is called once per frame
    void Update()
    {
        int mask = LayerMask.GetMask("Player"); 

        if (left)
        {
            // Physics2D.Raycast returns a RaycastHit2D, which converts to true only when the ray
            // hits a collider on the Player layer.
            playerFound = Physics2D.Raycast(new Vector3(transform.position.x, transform.position.y - offSet), -transform.right, 5f, mask);
            // Debug.DrawRay draws only in the editor. It uses the unit direction, so the line
            // drawn is 1 unit long, not the 5-unit cast.
            Debug.DrawRay(new Vector3(transform.position.x, transform.position.y - offSet), -transform.right, Color.black);
        }

        else if (!left)
        {
            playerFound = Physics2D.Raycast(new Vector3(transform.position.x, transform.position.y - offSet), transform.right, 5f, mask);
            Debug.DrawRay(new Vector3(transform.position.x, transform.position.y - offSet), transform.right, Color.black);
        }

        // isCreated is never cleared, so each cannon fires once.
        if (playerFound && !isCreated)
        {
            GetComponent<AudioSource>().PlayOneShot(cannonClip);
            StartCoroutine("SetFalse");
            cannonEffect.SetActive(true);
            // The bag is spawned with no direction set. Its own serialized left flag decides which
            // way it travels.
            Instantiate(bag, transform.position, Quaternion.identity);
            isCreated = true;
        }
    }

    IEnumerator SetFalse()
    {
        yield return new WaitForSeconds(0.3f);
        cannonEffect.SetActive(false);
    }
}
