/*
 * Moves a hazard back and forth between the upPos and downPos objects at 2 units per second,
 * starting downward. With spike2 off it reverses at once at each end. With spike2 on it sets speed
 * to 0 at each end, and SpeedUp restores it after 2 seconds, which gives a 2 second pause at both
 * ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpikeBall : MonoBehaviour
{
    [SerializeField]
    private GameObject upPos;

    [SerializeField]
    private GameObject downPos;

    private float speed;

    private bool down;

    [SerializeField]
    private bool spike2;

    private bool canMove;

    void Start()
    {
        canMove = true;
        down = true;
        speed = 2.0f;
    }

    void Update()
    {
        // Reversal depends on exact position equality, which MoveTowards reaches because it lands
        // on the target once the target is within one step.
        if (!spike2)
        {
            if (down)
            {
                transform.position = Vector3.MoveTowards(transform.position, downPos.transform.position, speed * Time.deltaTime);
            }
            else if (!down)
            {
                transform.position = Vector3.MoveTowards(transform.position, upPos.transform.position, speed * Time.deltaTime);
            }

            if (transform.position == downPos.transform.position)
            {
                down = false;
            }
            else if (transform.position == upPos.transform.position)
            {
                down = true;
            }
        }
        else if (spike2)
        {
            if (down)
            {
                transform.position = Vector3.MoveTowards(transform.position, downPos.transform.position, speed * Time.deltaTime);
            }
            else if (!down)
            {
                transform.position = Vector3.MoveTowards(transform.position, upPos.transform.position, speed * Time.deltaTime);
            }

            if (transform.position == downPos.transform.position)
            {
                down = false;
                // canMove lets each arrival start one SpeedUp. It is set back to true only after
                // the object leaves the endpoint, so frames spent waiting at an end start no
                // further coroutines.
                speed = 0;

                if (canMove)
                {
                    StartCoroutine("SpeedUp");
                    canMove = false;
                }
            }
            else if (transform.position == upPos.transform.position)
            {
                down = true;
                speed = 0;

                if (canMove)
                {
                    StartCoroutine("SpeedUp");
                    canMove = false;
                }
            }
            else
            {
                canMove = true;
            }
        }
    }

    IEnumerator SpeedUp()
    {
        yield return new WaitForSeconds(2.0f);
        speed = 2.0f;
    }
}
