using UnityEngine;

/// <summary>
/// Turns on all its ghosts once the player passes within 20 units above it.
/// </summary>
public class SpawnGhosts : MonoBehaviour
{
    //Fantasmas
    [SerializeField] GameObject[] ghost;

    bool playerFound;

    // Start is called before the first frame update
    void Start()
    {
        playerFound = false;

        //Desactiva los fantasmas por securidad
        for(int i = 0; i < ghost.Length;i++)
        {
            ghost[i].SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        int layerMask = LayerMask.GetMask("Player");
        // The ray points only upward, so a player below or beside the spawner is not detected.
        playerFound = Physics2D.Raycast(transform.position, Vector3.up, 20, layerMask);

        // Once turned on, the ghosts are never turned off here, even after the player leaves.
        if (playerFound)
        {
            //Detecta al player y los prende
            for (int i = 0; i < ghost.Length; i++)
            {
                ghost[i].SetActive(true);
            }
        }
    }
}
