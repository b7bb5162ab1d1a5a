using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays the end sequence after the boss dies. Each frame Update moves the curtain toward its up or
/// down marker at 2 units per second. When Max.isDead is set, Update clears all Direction flags and
/// starts Cycle once. Cycle is a timed script that raises the curtain's draw order, lowers and
/// raises it, moves the player to the ending spot and loads the Outro scene.
/// </summary>
public class FinalBossOut : MonoBehaviour
{
    public GameObject curtain;
    public GameObject curtainUpPos;
    public GameObject curtainDownPos;
    public GameObject fadeScreen;
    public GameObject playerEndPos;
    public GameObject canvas;
    public GameObject babsBunny;
    public GameObject black;

    bool moveDown;
    bool cycled;
    public AudioClip congratzClip;

    void Start()
    {
        black.SetActive(false);
        babsBunny.SetActive(false);
        canvas.SetActive(true);
        fadeScreen.SetActive(false);
        moveDown = false;
        cycled = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (!moveDown)
            curtain.transform.position = Vector3.MoveTowards(curtain.transform.position, curtainUpPos.transform.position, 2 * Time.deltaTime);

        else if(moveDown)
            curtain.transform.position = Vector3.MoveTowards(curtain.transform.position, curtainDownPos.transform.position, 2 * Time.deltaTime);

        if (Max.isDead)
        {
            // These flags are cleared on every frame after the boss dies, not just once.
            Direction.dirDown = false;
            Direction.dirUp = false;
            Direction.dirRight = false;
            Direction.dirLeft = false;

            // cycled makes the save call and the coroutine run a single time.
            if (!cycled)
            {
                GameObject.Find("PlayerManager").GetComponent<SaveManager>().GameFinished();
                StartCoroutine("Cycle");
                cycled = true;
            }
            

        }
    }

    IEnumerator Cycle()
    {
        yield return new WaitForSeconds(3);
        canvas.SetActive(false);
        // Sorting order 50 draws the curtain in front of the scene during the fade.
        curtain.GetComponent<SpriteRenderer>().sortingOrder = 50;
        fadeScreen.SetActive(true);

        yield return new WaitForSeconds(1);
        moveDown = true;

        yield return new WaitForSeconds(1.2f);
        GetComponent<AudioSource>().PlayOneShot(congratzClip);

        yield return new WaitForSeconds(2);

        babsBunny.SetActive(true);
        // The player is moved while the curtain is down, so the jump can't be seen.
        GameObject.FindGameObjectWithTag("Player").transform.position = playerEndPos.transform.position;
        GameObject.FindGameObjectWithTag("Player").transform.localScale = new Vector3(1, 1, 1);

        yield return new WaitForSeconds(1);
        moveDown = false;

        yield return new WaitForSeconds(9);
        black.SetActive(true);

        yield return new WaitForSeconds(1);
        // Counting every wait, the scene loads 3 + 1 + 1.2 + 2 + 1 + 9 + 1 = 18.2 s after the boss
        // dies.
        SceneManager.LoadSceneAsync("Outro");
    }
}
