using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Runs a butler that walks to a marker once the player comes near, pauses there with an overlay
/// shown, then walks off left and is destroyed. Update detects the player with a 5-unit circle and
/// moves toward pos0. When the butler reaches pos0, Update starts Continue, which releases it after
/// 1.5 s. With butler1 set, a second butler object stays hidden until this one leaves.
/// </summary>
public class Butler : MonoBehaviour
{
    [SerializeField] GameObject pos0;
    [SerializeField] GameObject blackOut;
    [SerializeField] GameObject butler;

    float speed;

    bool move0;
    bool playerFound;

    public bool butler1;

    // Start is called before the first frame update
    void Start()
    {
        if (butler1)
        {
            butler.SetActive(false);
        }
        move0 = true;
        speed = 2.5f;
    }

    // Update is called once per frame
    void Update()
    {
        // The overlay and idle pose hold only while the butler stands on pos0 and the player is
        // alive. Otherwise the running animation plays.
        if (transform.position == pos0.transform.position && !BusterBunny.isDead)
        {
            blackOut.SetActive(true);
            GetComponent<Animator>().SetBool("running", false);
            StartCoroutine("Continue");
        }

        else if (transform.position != pos0.transform.position || BusterBunny.isDead)
        {
            blackOut.SetActive(false);
            GetComponent<Animator>().SetBool("running", true);
        }

        // playerFound is only ever set to true, so once the player is spotted the butler keeps
        // going even if the player leaves the circle.
        if (playerFound)
        {
            if (move0)
            {
                transform.position = Vector3.MoveTowards(transform.position, pos0.transform.position, speed * Time.deltaTime);
            }

            else if (!move0)
            {
                if (butler1)
                {
                    butler.SetActive(true);
                }
                // The object is scheduled for removal 3 s after it starts walking left.
                Destroy(gameObject, 3);
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x - 1, transform.position.y), speed * Time.deltaTime);
            }
        }

        int mask = LayerMask.GetMask("Player");
        Collider2D collider = Physics2D.OverlapCircle(transform.position, 5f, mask);

        if (collider)
            playerFound = true;

    }

    IEnumerator Continue()
    {
        yield return new WaitForSeconds(1.5f);

        // The butler must still be at pos0 after 1.5 s before move0 clears and it leaves.
        if (transform.position == pos0.transform.position)
        {
            move0 = false;
        }
    }

}
