/*
 * Keeps the assigned object inactive until a Player-layer collider comes within 2 units, then
 * activates it. The null check also covers the object having been destroyed.
 */
using UnityEngine;

public class GirlDogController : MonoBehaviour
{
    [SerializeField]
    GameObject obj;

    void Start()
    {
        obj.SetActive(false);
    }

    void Update()
    {
        int playerLayer = LayerMask.GetMask("Player");
        Collider2D isPlayerFound = Physics2D.OverlapCircle(transform.position, 2, playerLayer);

        if (isPlayerFound && obj != null)
        {
            obj.SetActive(true);
        }
    }
}
