// Stand-in for Google Mobile Ads: requests and interstitials as the plug-in's iOS client handles them,
// with the native calls (Externs) recording their values into a managed request behind each handle.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public enum Gender
    {
        Unknown,
        Male,
        Female,
    }

    public class AdRequest
    {
        public List<string> Keywords { get; } = new List<string>();
        public List<string> TestDevices { get; } = new List<string>();
        public Dictionary<string, string> Extras { get; } = new Dictionary<string, string>();
        public DateTime? Birthday { get; set; }
        public Gender? Gender { get; set; }
        public bool? TagForChildDirectedTreatment { get; set; }
    }

    public class InterstitialAd
    {
        readonly string adUnitId;
        bool isLoaded;

        public InterstitialAd(string adUnitId)
        {
            this.adUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            iOS.Utils.BuildAdRequest(request);
            // Loading completes at once in this stub, whereas the plug-in loads over the network
            // and reports the ad loaded only later.
            isLoaded = true;
        }

        public bool IsLoaded()
        {
            return isLoaded;
        }

        public void Show()
        {
            Console.WriteLine($"[interstitial] {adUnitId}");
            // Nothing is displayed here; Show only logs the unit id and clears the loaded flag.
            isLoaded = false;
        }
    }
}

namespace GoogleMobileAds.iOS
{
    internal class Externs
    {
        internal class NativeRequest
        {
            public readonly List<string> Keywords = new List<string>();
            public readonly List<string> TestDevices = new List<string>();
            public readonly Dictionary<string, string> Extras = new Dictionary<string, string>();
            public DateTime? Birthday;
            public int? Gender;
            public bool? ChildDirected;
            public string RequestAgent;
        }

        internal static readonly List<NativeRequest> Requests = new List<NativeRequest>();

        static NativeRequest Request(IntPtr handle)
        {
            // Handles in this stub are 1-based positions in Requests, not native pointers, so a
            // handle not made by GADUCreateRequest throws.
            return Requests[(int)handle - 1];
        }

        internal static IntPtr GADUCreateRequest()
        {
            Requests.Add(new NativeRequest());
            return new IntPtr(Requests.Count);
        }

        internal static void GADUAddKeyword(IntPtr request, string keyword)
        {
            Request(request).Keywords.Add(keyword);
        }

        internal static void GADUAddTestDevice(IntPtr request, string deviceId)
        {
            Request(request).TestDevices.Add(deviceId);
        }

        internal static void GADUSetBirthday(IntPtr request, int year, int month, int day)
        {
            Request(request).Birthday = new DateTime(year, month, day);
        }

        internal static void GADUSetGender(IntPtr request, int genderCode)
        {
            Request(request).Gender = genderCode;
        }

        internal static void GADUTagForChildDirectedTreatment(IntPtr request, bool childDirectedTreatment)
        {
            Request(request).ChildDirected = childDirectedTreatment;
        }

        internal static void GADUSetExtra(IntPtr request, string key, string value)
        {
            Request(request).Extras[key] = value;
        }

        internal static void GADUSetRequestAgent(IntPtr request, string requestAgent)
        {
            Request(request).RequestAgent = requestAgent;
        }
    }
}
