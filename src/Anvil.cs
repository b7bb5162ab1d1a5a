using UnityEngine;

public class Anvil : MonoBehaviour
{
    //Lado para donde se mueve el anvil
    public bool left;

    //Saber si se trata del anvil que rebota en la plataforma
    public bool anvil2;

    // Start is called before the first frame update
    void Start()
    {
        if(!anvil2)
        {
            //Mover el anvil hacia su direccion
            if (left)
            {
                // When left is set the anvil is thrown up and to the left, with force (-100,
                // 200).
                GetComponent<Rigidbody2D>().AddForce(new Vector2(-100, 200));
            }

            if (!left)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(100, 200));
            }
        }

        else if (anvil2)
        {
            //Mover el anvil hacia su direccion
            if (left)
            {
                // The bouncing anvil gets twice the horizontal force, 200 instead of 100.
                GetComponent<Rigidbody2D>().AddForce(new Vector2(-200, 200));
            }

            if (!left)
            {
                GetComponent<Rigidbody2D>().AddForce(new Vector2(200, 200));
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Destroy is called again every frame, but the object is removed 3 seconds after the first
        // call.
        Destroy(gameObject,3);
    }
}
