using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Patrols between two markers and throws one baton when the player is near. Update moves and faces
/// the guard like a back-and-forth walker. It checks a 2-unit circle for the player and throws only
/// while the guard faces left. The throw triggers an animation and stops the guard, and SpeedUp
/// restores the walk 0.3 s later.
/// </summary>
public class Guard : MonoBehaviour
{
    [SerializeField] GameObject leftPos;
    [SerializeField] GameObject rightPos;
    bool moveLeft;
    float speed;
    bool playerFound;
    bool isCreated;

    [SerializeField] GameObject baton;

    // Start is called before the first frame update
    void Start()
    {
        isCreated = false;
        playerFound = false;
        moveLeft = true;
        speed = 1.5f;
    }

    // Update is called once per frame
    void Update()
    {
        if (moveLeft)
        {
            transform.localScale = new Vector3(1, 1, 1);
            transform.position = Vector3.MoveTowards(transform.position, leftPos.transform.position, speed * Time.deltaTime);
        }

        else if (!moveLeft)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            transform.position = Vector3.MoveTowards(transform.position, rightPos.transform.position, speed * Time.deltaTime);

        }

        // MoveTowards lands exactly on the marker, so these equality checks catch arrival and
        // reverse the patrol.
        if (transform.position == leftPos.transform.position)
            moveLeft = false;

        else if (transform.position == rightPos.transform.position)
            moveLeft = true;

        int mask = LayerMask.GetMask("Player");
        Collider2D collider = Physics2D.OverlapCircle(transform.position, 2, mask);

        // Once set, playerFound stays true, so the throw can happen later even after the player
        // leaves the circle.
        if (collider)
            playerFound = true;

        // A scale of (1,1,1) means the guard is walking toward leftPos. The baton pushes itself up
        // and to the left, so the throw only fires in that direction. isCreated is never reset, so
        // each guard throws once.
        if (playerFound && transform.localScale == new Vector3(1, 1, 1) && !isCreated)
        {
            Instantiate(baton, transform.position, Quaternion.identity);
            GetComponent<Animator>().SetTrigger("throw");
            speed = 0;
            StartCoroutine("SpeedUp");
            isCreated = true;
        }

        // The check runs every frame during the death animation. Stopping SpeedUp keeps a pending
        // resume from setting speed back to 1.5.
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            speed = 0;
            StopCoroutine("SpeedUp");
        }

    }

    IEnumerator SpeedUp()
    {
        yield return new WaitForSeconds(0.3f);
        speed = 1.5f;
    }
}
