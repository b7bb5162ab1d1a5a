using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Patrols between startPos and endPos and throws one anvil when the player is in range and in
/// front of it.
/// </summary>
public class AnvilRat : MonoBehaviour
{
    //Las posiciones inicial y final de la rata
    [SerializeField] GameObject startPos;
    [SerializeField] GameObject endPos;

    //Lado al que se mueve la rata
    bool left;

    //Si el player esta en su radio
    bool playerFound;

    //Si el player esta en su frente
    bool facingPlayer;

    //Checar si ya lanzo el anvil
    bool isCreated;

    //Anvils que arroja a cada lado
    [SerializeField] Rigidbody2D anvilL;
    [SerializeField] Rigidbody2D anvilR;

    public float radius;

    //deslizarse
    float speed = 1.5f;

    // Start is called before the first frame update
    void Start()
    {
        isCreated = false;
        left = true;
        playerFound = false;
    }

    // Update is called once per frame
    void Update()
    {
        //Movimiento hacia la izquiera delantero y viceversa
        if (left)
        {
            transform.localScale = new Vector3(1, 1, 1);
            transform.position = Vector3.MoveTowards(transform.position, startPos.transform.position, speed * Time.deltaTime);
        }

        else if (!left)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            transform.position = Vector3.MoveTowards(transform.position, endPos.transform.position, speed * Time.deltaTime);
        }

        //si llega a los limites regresa
        if (transform.position == startPos.transform.position)
        {
            left = false;
        }

        else if (transform.position == endPos.transform.position)
        {
            left = true;
        }


        int layerMask = LayerMask.GetMask("Player");
        Collider2D playerInRange = Physics2D.OverlapCircle(transform.position, radius, layerMask);

        //Detectar si el jugador esta en su radio
        if (playerInRange)
        {
            // playerFound is never set back to false, so after the first contact only facing the
            // player matters.
            playerFound = true;
        }

        //Deteccion de si esta en su frente el player
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        //asegurar que aparezca el player y no la vaya a cagar la rata
        if(player != null)
        {
            // A scale of (1,1,1) means the rat faces left and (-1,1,1) means it faces right,
            // matching the walking code.
            if ((player.transform.position.x < transform.position.x && transform.localScale == new Vector3(1, 1, 1))
                || (player.transform.position.x > transform.position.x && transform.localScale == new Vector3(-1, 1, 1)))
            {
                facingPlayer = true;
            }
            
            else
            {
                facingPlayer = false;
            }
        }
       

        //aventar anvil
        if (playerFound && facingPlayer && !isCreated)
        {
            StartCoroutine("Throw");

            // isCreated is never cleared, so each rat throws only one anvil.
            isCreated = true;
        }

        //Parar el movimiento
        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            speed = 0;

        }

    }

    //Rata que le avienta un anvil al player
    IEnumerator Throw()
    {
        GetComponent<Animator>().SetTrigger("throw");
        speed = 0;

        //Lado al que arroja el anvil
        if (transform.localScale == new Vector3(1, 1, 1))
        {
            // The anvil starts from the first child, which must exist.
            Instantiate(anvilL, transform.GetChild(0).transform.position, Quaternion.identity);
        }

        else if (transform.localScale == new Vector3(-1, 1, 1))
        {
            Instantiate(anvilR, transform.GetChild(0).transform.position, Quaternion.identity);
        }

        yield return new WaitForSeconds(0.2f);
        // This brings the speed back to 1.5 even if death set it to 0 during the 0.2-second wait.
        speed = 1.5f;
    }
}
