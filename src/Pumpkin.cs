using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Rolls diagonally to the left, alternating up and down every 0.5 seconds, once the player comes
/// within 7 units.
/// </summary>
public class Pumpkin : MonoBehaviour
{
    bool playerFound;
    bool up;
    float speed;
    bool canSwap;
    bool canStart;

    // Start is called before the first frame update
    void Start()
    {
        canStart = false;
        speed = 0.5f;
        up = true;
        canSwap = true;
    }

    // Update is called once per frame
    void Update()
    {

        int layerMask = LayerMask.GetMask("Player");
        // The wide 7-unit check only starts the movement, and canStart is never cleared
        // afterwards.
        Collider2D playerInRange = Physics2D.OverlapCircle(transform.position, 7f, layerMask);

        //Detectar si el jugador esta en su radio
        if (playerInRange)
        {
            canStart = true;
        }

        if (canStart)
        {
            // The 5-unit check switches between the slow speed of 0.5 and the fast speed of 1.5.
            Collider2D playerNear = Physics2D.OverlapCircle(transform.position, 5f, layerMask);

            //Detectar si el jugador esta en su radio
            if (playerNear)
            {
                playerFound = true;
            }

            else
            {
                playerFound = false;
            }

            // Calabaza que se mueve hacia arriba
            if (up)
            {
                // The target is always one unit up and to the left of the current position, so the
                // pumpkin never arrives and keeps moving at speed.
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x - 1, transform.position.y + 1), speed * Time.deltaTime);

                //  Empiezo la corutina que vuelve a cambiar de posicion
                if (canSwap)
                {
                    // canSwap keeps more than one swap coroutine from running, so direction
                    // changes stay 0.5 seconds apart.
                    StartCoroutine("SwapDown");

                    canSwap = false;
                }
            }

            // Calabaza que se mueve hacia abajo
            else if (!up)
            {
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x - 1, transform.position.y - 1), speed * Time.deltaTime);

                // Empiezo la corutina que vuelve a cambiar de posicion
                if (canSwap)
                {
                    StartCoroutine("SwapUp");

                    canSwap = false;
                }
            }

            //Parar la animacion si esta muriendo al momento de saltar encima de ella
            if (!GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("EnemyDeath"))
            {
                //Caminar mas rapido
                if (playerFound)
                {
                    speed = 1.5f;
                }

                //Caminar lento
                else if (!playerFound)
                {
                    speed = 0.5f;
                }
            }

            // detenerse...
            else
            {
                speed = 0;
            }

            // Animacion "Rolling"
            GetComponent<Animator>().SetBool("rolling", playerFound);
        }

    }

    //Corutina que le da 0.5 segundos a la calabaza para empezar a bajar
    IEnumerator SwapDown()
    {
        yield return new WaitForSeconds(0.5f);
        up = false;
        canSwap = true;
    }

    //Corutina que le da 0.5 segundos a la calabaza para empezar a subir
    IEnumerator SwapUp()
    {
        yield return new WaitForSeconds(0.5f);
        up = true;
        canSwap = true;
    }
}
