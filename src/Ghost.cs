using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Circles around its spawn point and stays harmless while it blinks on appearing.
/// </summary>
public class Ghost : MonoBehaviour
{
    //Tiempo que puede recorrer
    private float timeCounter;

    //Velocidad del fantasma
    public float speed;

    //Tamaños del movimiento del fantasma
    public float width;
    public float height;

    //Posicion en donde empieza el fantasma
    private Vector3 startPos;

    //Espera antes de empezar
    bool canStart;

    //Le di un delay a que los fantasmas puedan empezar en diferente tiempo
    public bool delay;

    //Sus caracteristicas de sprite
    SpriteRenderer renderer;

    //Parpadeo antes de que puedan dañar
    bool blinking;

    //Para que se le corte la corutina de parpadeo
    bool canBlink;


    // Start is called before the first frame update
    void Start()
    {
        //Empieza parpadeando con el tiempo que esta en el juego
        blinking = true;

        canBlink = true;

        //No se le puede matar
       GetComponent<BoxCollider2D>().enabled = false;

       renderer = GetComponent<SpriteRenderer>();

        //Posicion inicial del fantasma
       startPos = transform.position;

        //baraja si puede empezar o no
       if (delay)
       {
           canStart = false;

           StartCoroutine("Delay");
       }

       //Si no lo tiene activado empieza de una vez
       else if(!delay)
       {
           canStart = true;
       }
    }

    // Update is called once per frame
    void Update()
    {
        // Looks up the player every frame; if no object has the Player tag, player is null and the
        // next line fails.
        GameObject player = GameObject.FindGameObjectWithTag("Player");

        if (player.transform.position.x < transform.position.x)
        {
            transform.localScale = new Vector3(1, 1, 1);
        }

        else if (player.transform.position.x > transform.position.x)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }


        //Al principio no me aparece el fantasma
        if (!canStart)
        {
            renderer.enabled = false;
        }

        if (canStart)
        {
            //Cuando se activa el canStart empieza a parpadear
            if (blinking)
            {
                // Toggling the renderer every frame gives a blink whose rate depends on the frame
                // rate.
                renderer.enabled = !renderer.enabled;

                if (canBlink)
                {
                    // canBlink makes Unblink start only once, so the blinking phase ends 1 second
                    // after the ghost starts.
                    StartCoroutine("Unblink");

                    canBlink = false;
                }
            }

            //Si ya no parpadea, se queda prendido
            else if (!blinking)
            {
                renderer.enabled = true;
            }

            // speed is an angular rate in radians per second; at speed 2 one full circle takes
            // about 3.14 seconds.
            timeCounter += Time.deltaTime * speed;

            //Posiciones en x,y de los fantasmas para que se muevan en circulo
            float x = startPos.x + Mathf.Cos(timeCounter) * width;
            float y = startPos.y + Mathf.Sin(timeCounter) * height;
            float z = 0;

            transform.position = new Vector3(x, y, z);
        }

      
    }

    // Delay de 1 segundo para que el fantasma empiece despues
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(1f);

        canStart = true;

    }

    //Se queda parpadeando 1 segundo y no me puede dañar el player
    IEnumerator Unblink()
    {
        yield return new WaitForSeconds(1f);

        blinking = false;
        GetComponent<BoxCollider2D>().enabled = true;
    }
}
