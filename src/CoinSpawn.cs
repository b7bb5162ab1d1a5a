using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Produces one coin at a time after the boss fight starts; a coin clears isCreated when it is
/// collected.
/// </summary>
public class CoinSpawn : MonoBehaviour
{
    [SerializeField] GameObject[] coin;
    Animator anim;
    public static bool isCreated;
    // Start is called before the first frame update
    void Start()
    {
        anim = GetComponent<Animator>();
        isCreated = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (Max.canStart && !isCreated)
        {
            StartCoroutine("Coin");
            isCreated = true;
        }
    }

    IEnumerator Coin()
    {
        yield return new WaitForSeconds(1.5f);
        anim.SetTrigger("open");

        yield return new WaitForSeconds(0.75f);
        // The int Range upper bound is exclusive, so only coin[0] or coin[1] is used.
        Instantiate(coin[Random.Range(0, 2)], transform.position, Quaternion.identity);

        yield return new WaitForSeconds(1);
        anim.SetTrigger("close");

        yield return new WaitForSeconds(1);
        anim.SetTrigger("start");

    }
}
