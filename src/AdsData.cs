/*
 * Serializable ad defaults: a switch per service, game-over spacing counts, and the AdMob
 * interstitial unit for each platform, chosen by AdsCtrl.InitAdmob.
 */
using System;

namespace SolraVio
{
    [Serializable]
    public class AdsData
    {
        public bool isAdmobEnabled = true;
        public bool isUnityEnabled = true;
        /// <summary>
        /// Game overs between two interstitials.
        /// </summary>
        public int interAdChance = 2;
        public int reviveShowEvery = 2;
        public int revivePassedLevel = 2;
        public string interstitialIdAndroid = "ca-app-pub-3940256099942544/1033173712";
        public string interstitialIdIOS = "ca-app-pub-3940256099942544/4411468910";
    }
}
