/*
 * Plays the intro while no character has died and the level is not cleared, and switches to the
 * theme once the intro stops. On a death or a clear, both are silenced, and only a death plays the
 * dead clip, once.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioSource introSource;
    public AudioSource themeSource;

    public AudioSource clipSource;
    public AudioClip deadClip;
    bool canPlay;

    void Start()
    {
        canPlay = true;

        introSource.enabled = true;
        themeSource.enabled = false;
    }

    void Update()
    {
        if (!BusterBunny.isDead && !PluckyDuck.isDead && !DizzyDevil.isDead && !Furrball.isDead && !Exit.levelCleared)
        {
            if(!introSource.isPlaying)
            {
                introSource.enabled = false;
                themeSource.enabled = true;
            }
        }

        else
        {
            introSource.enabled = false;
            themeSource.enabled = false;

            if(canPlay)
            {
                if ((BusterBunny.isDead || PluckyDuck.isDead || DizzyDevil.isDead || Furrball.isDead))
                {
                    clipSource.PlayOneShot(deadClip);
                }
                // canPlay also goes false on a clear, so a later death in the same scene plays no
                // clip.
                canPlay = false;
            }
        }
    }
}
