// Stand-in for the Google Mobile Ads Unity plugin, written from its callers in src/. There is no ad network:
// a load completes at once, Show opens the ad and closes it at once, and nothing rewards by itself.
using System;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        // Stand-in only: when true, every LoadAd completes with no ad (IsLoaded stays false).
        public static bool NoFill { get; set; }

        public static void Initialize(string appId)
        {
        }

        // Stand-in only: NoFill back to false and a fresh RewardBasedVideoAd.Instance (tests reset static state).
        public static void Reset()
        {
            NoFill = false;
            RewardBasedVideoAd.Instance = new RewardBasedVideoAd();
        }
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class InterstitialAd
    {
        private bool loaded;
        private bool destroyed;

        public event EventHandler<EventArgs> OnAdClosed;

        public InterstitialAd(string adUnitId)
        {
        }

        public void LoadAd(AdRequest request)
        {
            loaded = !destroyed && !MobileAds.NoFill;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }

        public void Destroy()
        {
            destroyed = true;
            loaded = false;
        }
    }

    public class RewardBasedVideoAd
    {
        private bool loaded;

        public static RewardBasedVideoAd Instance { get; internal set; } = new RewardBasedVideoAd();

        public event EventHandler<EventArgs> OnAdClosed;
        public event EventHandler<Reward> OnAdRewarded;

        internal RewardBasedVideoAd()
        {
        }

        public void LoadAd(AdRequest request, string adUnitId)
        {
            loaded = !MobileAds.NoFill;
        }

        public bool IsLoaded()
        {
            return loaded;
        }

        public void Show()
        {
            if (loaded)
            {
                loaded = false;
                OnAdClosed?.Invoke(this, EventArgs.Empty);
            }
        }

        // Stand-in only: the network granting a reward; tests call it.
        public void Reward(double amount)
        {
            OnAdRewarded?.Invoke(this, new Reward { Type = "lives", Amount = amount });
        }
    }

    public class Reward : EventArgs
    {
        public string Type { get; set; }
        public double Amount { get; set; }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }
}
