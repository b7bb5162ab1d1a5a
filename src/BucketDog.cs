/*
 * Hidden enemy that appears when a Player-layer collider enters its radius, plays an idle pose,
 * spawns the bucket prefab, plays a throw and hides again. Update checks the overlap circle every
 * frame and starts Hide only while isCreated is false. Hide clears isCreated after its last wait,
 * so only one cycle of 1.5 + 0.75 + 1.5 + 1 = 4.75 seconds runs at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BucketDog : MonoBehaviour
{
    SpriteRenderer sRenderer;
    Animator anim;

    [SerializeField]
    GameObject bucket;

    [SerializeField]
    float radius;
    bool playerFound;
    bool isCreated;

    void Start()
    {
        anim = GetComponent<Animator>();

        sRenderer = GetComponent<SpriteRenderer>();

        // It starts invisible and without collision; Hide turns the renderer, animator and
        // collider back on.
        GetComponent<BoxCollider2D>().enabled = false;

        isCreated = false;

        sRenderer.enabled = false;
        anim.enabled = false;
    }

    void Update()
    {
        int playerLayer = LayerMask.GetMask("Player");
        Collider2D isPlayerFound = Physics2D.OverlapCircle(transform.position, radius, playerLayer);

        if (isPlayerFound)
        {
            playerFound = true;
        }
        else
        {
            playerFound = false;
        }

        if (playerFound)
        {
            if(!isCreated)
            {
                // The coroutine is started by its string name, so renaming Hide breaks this call.
                StartCoroutine("Hide");
                isCreated = true;
            }
        }

        GameObject player = GameObject.FindGameObjectWithTag("Player");

        // Facing is updated only during the DogThrow state: x scale 1 faces a player at smaller x,
        // and -1 faces one at larger x.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("DogThrow"))
        {
            if (player.transform.position.x < transform.position.x)
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
            else
            {
                transform.localScale = new Vector3(-1, 1, 1);
            }
        }
    }

    IEnumerator Hide()
    {
        anim.enabled = true;
        sRenderer.enabled = true;
        GetComponent<BoxCollider2D>().enabled = true;

        anim.Play("DogIdle", -1, 0f);

        yield return new WaitForSeconds(1.5f);

        Instantiate(bucket, transform.position, Quaternion.identity);
        anim.SetBool("throwing", true);
        yield return new WaitForSeconds(0.75f);
        anim.SetBool("throwing", false);

        yield return new WaitForSeconds(1.5f);

        sRenderer.enabled = false;
        GetComponent<BoxCollider2D>().enabled = false;

        // This extra second delays the next appearance even when the player never leaves the
        // radius.
        yield return new WaitForSeconds(1);

        isCreated = false;
    }
}
