/*
 * Hiding enemy that picks one of three colliders to match its current sprite, throws the bucket
 * prefab from its first child's position, and stops for good once its animator reaches EnemyDeath.
 * Update detects a Player-layer collider within radius and starts Hide only when no cycle is
 * running and it is not dead. It also turns to face the player every frame. Hide clears isCreated
 * after its final wait, which allows the next cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CanDog : MonoBehaviour {
    SpriteRenderer sRenderer;
    Animator anim;

    /// <summary>
    /// It must hold at least three colliders, because Hide indexes entries 0 to 2 directly.
    /// </summary>
    [SerializeField]
    BoxCollider2D[] col;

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

        isCreated = false;

        sRenderer.enabled = false;
        anim.enabled = false;

        for (int i = 0; i < col.Length; i++)
        {
            col[i].enabled = false;
        }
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
            if(!anim.GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
            {
                if (!isCreated)
                {
                    StartCoroutine("Hide");
                    isCreated = true;
                }
            }
        }

        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (player.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(1, 1, 1);

        }
        else
        {
            transform.localScale = new Vector3(-1, 1, 1);

        }

        // On death the running Hide is stopped by name and every BoxCollider2D on the object is
        // disabled, including any outside col. The death check in the detection branch keeps new
        // cycles from starting.
        if (anim.GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            StopCoroutine("Hide");
            foreach (BoxCollider2D cols in this.GetComponents<BoxCollider2D>())
            {
                cols.enabled = false;
            }
        }
    }

    IEnumerator Hide()
    {
        anim.enabled = true;
        sRenderer.enabled = true;

        // The sprite name chooses the collider: CanDog_0 enables col[0], CanDog_1 enables col[1],
        // and any other name enables col[2]. It is read before the idle animation restarts.
        if (sRenderer.sprite.name == "CanDog_0")
        {
            col[0].enabled = true;
            col[1].enabled = false;
            col[2].enabled = false;
        }
        else if (sRenderer.sprite.name == "CanDog_1")
        {
            col[0].enabled = false;
            col[1].enabled = true;
            col[2].enabled = false;
        }
        else
        {
            col[0].enabled = false;
            col[1].enabled = false;
            col[2].enabled = true;
        }

        anim.Play("CandogIdle", -1, 0f);

        yield return new WaitForSeconds(0.75f);

        Instantiate(bucket, transform.GetChild(0).transform.position, Quaternion.identity);
        anim.SetBool("throwing", true);
        yield return new WaitForSeconds(0.75f);
        anim.SetBool("throwing", false);

        yield return new WaitForSeconds(0.3f);

        sRenderer.enabled = false;

        // Hiding disables every collider in col, which restores the state set in Start.
        for (int i = 0; i < col.Length; i++)
        {
            col[i].enabled = false;
        }

        yield return new WaitForSeconds(1);

        isCreated = false;
    }
}
