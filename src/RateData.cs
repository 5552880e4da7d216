/*
 * Serializable rate-prompt defaults: an on switch, a count, and a store link per platform.
 */
using System;

namespace SolraVio
{
    [Serializable]
    public class RateData
    {
        public bool isEnabled = true;
        public int showAfter = 3;
        public string urlAndroid = "market://details?id=com.example.golf";
        public string urlIOS = "itms-apps://itunes.apple.com/app/id000000000";
    }
}
