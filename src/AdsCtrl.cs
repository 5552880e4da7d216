/*
 * Wraps AdMob interstitials, keeping one ad loading ahead, and Unity Ads rewarded videos, whose
 * finish is broadcast through OnRewVideoFinished. GetInstance creates the single instance on its
 * first call. InitAdmob must run before interstitials can show, because it picks the unit ID and
 * requests the first ad.
 */
using System;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.Advertisements;

namespace SolraVio
{
    /// <summary>
    /// AdMob interstitials and Unity Ads rewarded videos, behind one shared instance.
    /// </summary>
    public class AdsCtrl
    {
        /// <summary>
        /// Listeners subscribe with +=; the empty default lets it be raised with none.
        /// </summary>
        public static Action OnRewVideoFinished = () => { };

        private const string rewardedVideoZone = "rewardedVideo";
        private static AdsCtrl instance;
        private InterstitialAd interstitial;
        private string interstitialId;

        public static AdsCtrl GetInstance()
        {
            if (instance == null)
            {
                instance = new AdsCtrl();
            }
            return instance;
        }

        public void InitAdmob(InitData initData)
        {
            interstitialId = Application.platform == RuntimePlatform.IPhonePlayer
                ? initData.Ads.interstitialIdIOS : initData.Ads.interstitialIdAndroid;
            RequestInterstitial();
        }

        public void AdmobShowinterstitial()
        {
            // Shows only a loaded ad and then requests a new one at once; with nothing loaded the
            // call does nothing.
            if (interstitial != null && interstitial.IsLoaded())
            {
                interstitial.Show();
                RequestInterstitial();
            }
        }

        public bool IsUnityAdsReady()
        {
            return Advertisement.IsReady(rewardedVideoZone);
        }

        public void RewardedVideo()
        {
            if (IsUnityAdsReady())
            {
                // Only a ready zone is shown, and the result comes back to HandleShowResult.
                Advertisement.Show(rewardedVideoZone, new ShowOptions { resultCallback = HandleShowResult });
            }
        }

        private void RequestInterstitial()
        {
            interstitial = new InterstitialAd(interstitialId);
            interstitial.LoadAd(new AdRequest());
        }

        private void HandleShowResult(ShowResult result)
        {
            // Skipped or failed videos raise nothing.
            if (result == ShowResult.Finished)
            {
                OnRewVideoFinished();
            }
        }
    }
}
