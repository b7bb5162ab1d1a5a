using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Walks an enemy back and forth between two markers and drops a bubble every few seconds. Update
/// moves it toward the current marker, faces it that way with the x scale, and reverses when it
/// lands exactly on a marker. The Create coroutine then spawns a bubble and re-arms the isCreated
/// flag.
/// </summary>
public class BucketMan : MonoBehaviour
{
    [SerializeField] GameObject bubble;
    bool isCreated;
    [SerializeField] GameObject leftPos;
    [SerializeField] GameObject rightPos;
    float speed;
    bool moveLeft;

    // Start is called before the first frame update
    void Start()
    {
        isCreated = false;
        moveLeft = true;
        speed = 2f;
    }

    // Update is called once per frame
    void Update()
    {
        if (moveLeft)
        {
            transform.localScale = new Vector3(1, 1, 1);
            // MoveTowards stops exactly on the target, so the equality checks below do detect
            // arrival.
            transform.position = Vector3.MoveTowards(transform.position, leftPos.transform.position, speed * Time.deltaTime);
        }

        else if (!moveLeft)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            transform.position = Vector3.MoveTowards(transform.position, rightPos.transform.position, speed * Time.deltaTime);

        }

        if (transform.position == leftPos.transform.position)
            moveLeft = false;

        else if (transform.position == rightPos.transform.position)
            moveLeft = true;

        // Create spawns a bubble 1 s after it starts and clears the flag 2 s later. That gives one
        // bubble per 3 s.
        if (!isCreated)
        {
            StartCoroutine("Create");
            isCreated = true;
        }

        // The animator decides death, so this script only stops the walk and leaves removal to
        // other code.
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            speed = 0;
        }


    }

    IEnumerator Create()
    {
        yield return new WaitForSeconds(1f);
        Instantiate(bubble, transform.position, Quaternion.identity);
        yield return new WaitForSeconds(2f);
        isCreated = false;
    }
}
