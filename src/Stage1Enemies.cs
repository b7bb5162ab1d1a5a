using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared enemy script: a rat that walks left and right, a rat that ducks up and down, or a rat
/// that jumps, chosen by its flags.
/// </summary>
public class Stage1Enemies : MonoBehaviour
{
    float startPosX;
    float startPosY;

    //Distancia que recorre el enemie
    public float offSet;

    //Para el movimiento de izquierda a derecha o si va arriba o a bajo
    bool movingLeft;

    //Speed de los enemies
    public float speed;

    //Saber si es la rata que se mueve izquierda o derecha
    public bool movingRat;

    //Saber si es la rata que camina agachada
    public bool duck;

    //Si es la rata que salta
    public bool jumpRat;

    Controller2D controller;

    //Espera antes de empezar a moverse
    bool canStart;

    // Start is called before the first frame update
    void Start()
    {
        canStart = false;

        controller = GetComponent<Controller2D>();

        // The patrol end points are fixed at spawn, and offSet is measured from them.
        startPosX = transform.position.x;
        startPosY = transform.position.y;

        StartCoroutine("StartRat");
    }

    //Para movimiento del enemi
    IEnumerator StartRat()
    {
        // Movement starts after 1.7 seconds; the duck rat does not wait for this delay.
        yield return new WaitForSeconds(1.7f);
        canStart = true;
    } 

    // Update is called once per frame
    void Update()
    {
        //Si es la rata que camina los rotas de izquierda a derecha o siceversa
        if (movingRat && canStart)
        {
            if (movingLeft)
            {
                transform.localScale = new Vector3(1, 1, 1);
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(startPosX - offSet,transform.position.y), speed * Time.deltaTime);
            }

            else if (!movingLeft)
            {
                transform.localScale = new Vector3(-1, 1, 1);
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(startPosX, transform.position.y), speed * Time.deltaTime);
            }

            // Exact equality relies on MoveTowards landing exactly on the end point; after that
            // the walking direction flips.
            if (transform.position == new Vector3(startPosX - offSet,transform.position.y))
            {
                movingLeft = false;
            }

            else if (transform.position ==  new Vector3(startPosX,transform.position.y))
            {
                movingLeft = true;
            }
        }
        
        //si es la rata que camina agachada...
        if (duck)
        {
            if (movingLeft)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, startPosY - offSet), speed * Time.deltaTime);
            }

            else if (!movingLeft)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, startPosY), speed * Time.deltaTime);
            }

            if (transform.position == new Vector3(transform.position.x, startPosY - offSet))
            {
                movingLeft = false;
            }

            else if (transform.position == new Vector3(transform.position.x, startPosY))
            {
                movingLeft = true;
            }

        }

        //Parar la animacion si esta muriendo al momento de saltar encima de ella

        if (GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
        {
            speed = 0;

            // Only the jump rat has a Rigidbody2D here; freezing it and stopping Jump keeps the
            // dying rat from jumping.
            if(GetComponent<Rigidbody2D>() != null)
            {
                GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
                StopCoroutine("Jump");
            }
            
        }
    }

    //Chocar con el suelo y hacer que salte, volverla a animar brinco y cuando toque suelo pararse otra ves

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (jumpRat)
        {
            if (other.gameObject.tag == "Ground")
            {
                GetComponent<Animator>().SetBool("jumping", false);
                // Each landing schedules one jump 2 seconds later, so the rat keeps hopping in a
                // loop.
                StartCoroutine("Jump");
            }
        }
        
    }

    private void OnCollisionExit2D(Collision2D other)
    {
        if (jumpRat)
        {
            if (other.gameObject.tag == "Ground")
            {
                GetComponent<Animator>().SetBool("jumping", true);
            }
        }
        
    }

    IEnumerator Jump()
    {
        yield return new WaitForSeconds(2);
        GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 250));
    }
}
