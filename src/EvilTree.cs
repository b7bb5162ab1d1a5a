/*
 * Watches for a Player-layer collider within 2.5 units. When one is found it starts blinking and
 * runs a coroutine that waits one second and then spawns three bat prefabs at the positions of its
 * first three child transforms. isCreated blocks a second start until the coroutine clears it 5.5
 * seconds after it began, so bats come in waves while the player stays near. When the player
 * leaves the radius, blinking stops, the flag resets and the pending coroutine is stopped by name.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EvilTree : MonoBehaviour
{
    bool playerFound;
    bool isCreated;
    [SerializeField]
    GameObject[] bats;

    void Start()
    {
        isCreated = false;
    }

    void Update()
    {
        int layerMask = LayerMask.GetMask("Player");
        Collider2D player = Physics2D.OverlapCircle(transform.position, 2.5f, layerMask);
        if(player)
        {
            playerFound = true;
        }
        else
        {
            playerFound = false;
        }
        if(playerFound)
        {
            if(!isCreated)
            {
                // This block runs once per wave, because isCreated stays true until Bats finishes
                // or the player leaves.
                GetComponent<Animator>().SetBool("blinking", true);
                StartCoroutine("Bats");
                isCreated = true;
            }
        }
        else if(!playerFound)
        {
            GetComponent<Animator>().SetBool("blinking", false);
            isCreated = false;
            StopCoroutine("Bats");
        }
    }

    IEnumerator Bats()
    {
        yield return new WaitForSeconds(1);
        // bats[i] pairs with child i, so both the prefab array and the child list need at least
        // three entries.
        Instantiate(bats[0], transform.GetChild(0).transform.position, Quaternion.identity);
        Instantiate(bats[1], transform.GetChild(1).transform.position, Quaternion.identity);
        Instantiate(bats[2], transform.GetChild(2).transform.position, Quaternion.identity);      
        yield return new WaitForSeconds(0.5f);
        GetComponent<Animator>().SetBool("blinking", false);
        // The last wait sets the gap between waves: 1 + 0.5 + 4 = 5.5 seconds from one start to
        // the next.
        yield return new WaitForSeconds(4);
        isCreated = false;
    }
}
