using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spawns a random punch every 6 s once the fight starts and stops after the boss dies.
/// </summary>
public class PunchController : MonoBehaviour
{
    [SerializeField] GameObject[] punch;
    bool isCreated;
    // Start is called before the first frame update
    void Start()
    {
        isCreated = false;    
    }

    // Update is called once per frame
    void Update()
    {
        if (Max.canStart && !isCreated)
        {
            StartCoroutine("Punch");
            // The int range is exclusive, so only the first two prefabs are ever used.
            Instantiate(punch[Random.Range(0, 2)], transform.position, Quaternion.identity);
            isCreated = true;

        }
    }

    IEnumerator Punch()
    {
        yield return new WaitForSeconds(6f);
        // Leaving the flag set after death stops any more punches.
        if(!Max.isDead)
            isCreated = false;

    }

}
