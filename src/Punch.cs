using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves a punching fist through a fixed sequence and then removes its parent object. Start puts
/// the parent at the posLeft or posRight scene object, found by name. Update runs the move, launch
/// and reset phases from flags. Cycle, started on the first frame, sets those flags and the speed
/// on a timer. The fist also goes when the boss's life reaches zero.
/// </summary>
public class Punch : MonoBehaviour
{
    [SerializeField] GameObject startPos;
    [SerializeField] GameObject midPos;
    float speed;
    bool cycleStarted;
    bool moveMid;
    bool launch;
    bool reset;
    [SerializeField] bool right;
    [SerializeField] GameObject parent;
    [SerializeField] AudioClip punchClip;

    // Start is called before the first frame update
    void Start()
    {
        // A fist that punches right starts from the left spot, and one that punches left starts
        // from the right.
        if(right)
            parent.transform.position = GameObject.Find("posLeft").transform.position;

        else if (!right)
            parent.transform.position = GameObject.Find("posRight").transform.position;


        reset = false;
        launch = false;
        moveMid = false;
        cycleStarted = false;
        speed = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (moveMid)
        {
            transform.position = Vector3.MoveTowards(transform.position, midPos.transform.position, speed * Time.deltaTime);
        }

        // Reaching midPos ends the approach, so the fist waits there until launch is set.
        if (transform.position == midPos.transform.position)
        {
            moveMid = false;
        }
        
        if (launch)
        {
            if (right)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x + 1, transform.position.y), speed * Time.deltaTime);

            }

            else if (!right)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x - 1, transform.position.y), speed * Time.deltaTime);

            }
               
        }

        if (reset)
        {
            transform.position = Vector3.MoveTowards(transform.position, startPos.transform.position, speed * Time.deltaTime);

        }

        // Arriving back at startPos ends the return and drops the punching animation flag.
        if (transform.position == startPos.transform.position)
        {
            reset = false;
            GetComponent<Animator>().SetBool("punching", false);
        }


        // Cycle runs only once per fist. Later fists come from new instances.
        if (!cycleStarted)
        {
            StartCoroutine("Cycle");
            cycleStarted = true;
        }

        if (Max.life <= 0)
        {
            Destroy(parent);
        }
    }

    IEnumerator Cycle()
    {
        

        // These assignments run on the first frame, before any wait, so the approach starts at
        // once at 2 units per second.
        moveMid = true;
        speed = 2;

        yield return new WaitForSeconds(1f);
        launch = true;
        speed = 15;


        // The float Random.Range gives a launch of 0.1 to 0.26 s at speed 15, or about 1.5 to 3.9
        // units of travel.
        yield return new WaitForSeconds(Random.Range(0.1f, 0.26f));
        launch = false;
        speed = 0;
        GetComponent<AudioSource>().PlayOneShot(punchClip);
        GetComponent<Animator>().SetBool("punching", true);

        // The fist holds its punch for 2 s before it returns.
        yield return new WaitForSeconds(2);

        reset = true;
        speed = 5;

        yield return new WaitForSeconds(1f);
        // From the first frame the fist lives 1 + (0.1 to 0.26) + 2 + 1, or about 4.1 to 4.26 s,
        // before its parent is destroyed.
        Destroy(parent);

    }
}
