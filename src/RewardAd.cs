/*
 * Runs a rewarded-video screen: Start hides both messages, initializes the ads SDK, requests an ad
 * and attaches handlers to the shared rewarded-video instance, which requests a fresh ad whenever
 * one closes. ShowAd plays a loaded ad, or flashes a message for 1.5 seconds when offline or when
 * none is loaded. A rewarded view sets the saved lives to the reward amount, saves and opens
 * SceneLoader, while No returns to MainScreen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using GoogleMobileAds.Api;

public class RewardAd : MonoBehaviour
{

    public GameObject noConnection;
    public GameObject noVideo;

    public SaveManager save;

    // Start is called before the first frame update
    void Start()
    {
        noConnection.SetActive(false);
        noVideo.SetActive(false);

        MobileAds.Initialize("ca-app-pub-0000000000000000~0000000000");

        GetNewAd(null, null);
        RewardBasedVideoAd instance = RewardBasedVideoAd.Instance;
        // Each handler is removed before being added so that opening the screen again does not
        // leave two subscriptions on the shared instance.
        instance.OnAdClosed -= new System.EventHandler<System.EventArgs>(GetNewAd);
        instance.OnAdClosed += new System.EventHandler<System.EventArgs>(GetNewAd);
        instance.OnAdRewarded -= new System.EventHandler<Reward>(RewardPlayer);
        instance.OnAdRewarded += new System.EventHandler<Reward>(RewardPlayer);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    // The Instance outlives this screen, so its handlers go with it.
    void OnDestroy()
    {
        RewardBasedVideoAd instance = RewardBasedVideoAd.Instance;
        instance.OnAdClosed -= new System.EventHandler<System.EventArgs>(GetNewAd);
        instance.OnAdRewarded -= new System.EventHandler<Reward>(RewardPlayer);
    }

    public void GetNewAd(object sender, System.EventArgs args)
    {
        RewardBasedVideoAd instance = RewardBasedVideoAd.Instance;
        AdRequest request = new AdRequest.Builder().Build();
        instance.LoadAd(request, "ca-app-pub-0000000000000000/0000000000");
    }

    void RewardPlayer(object sender, Reward life)
    {
        // Amount is cast to int, so a reward of 3.0 gives three lives, replacing the previous
        // count.
        save.lifeCount = (int)life.Amount;
        SaveData.SaveGame(save);
        SceneManager.LoadSceneAsync("SceneLoader");
    }

    public void ShowAd()
    {
        // Reachability is tested first, so offline players see the connection message even when no
        // ad is loaded.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            //no tienes conexion a internet
            StartCoroutine("NoConnectionShow");
        }

        else if(!RewardBasedVideoAd.Instance.IsLoaded())
        {
            //No tienes algun video para reproducir
            StartCoroutine("NoVideoShow");
        }

        else
        {
            RewardBasedVideoAd.Instance.Show();
        }

    }

    public void No()
    {
        SceneManager.LoadSceneAsync("MainScreen");
    }

    IEnumerator NoConnectionShow()
    {
        noConnection.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        noConnection.SetActive(false);
    }

    IEnumerator NoVideoShow()
    {
        noVideo.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        noVideo.SetActive(false);
    }

    

}
