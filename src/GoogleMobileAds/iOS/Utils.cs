/*
 * Converts a managed AdRequest into a native iOS ad request. It creates an unmanaged request
 * handle through Externs, copies the keywords, test devices, optional birthday, gender,
 * child-directed flag and extras onto it, sets a fixed request agent string, and returns the
 * handle.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.iOS
{
    internal class Utils
    {
        public Utils()
        {
        }

        public static IntPtr BuildAdRequest(AdRequest request)
        {
            IntPtr unmanagedAdRequest = Externs.GADUCreateRequest();
            foreach (string keyword in request.Keywords)
            {
                Externs.GADUAddKeyword(unmanagedAdRequest, keyword);
            }

            foreach (string testDevice in request.TestDevices)
            {
                Externs.GADUAddTestDevice(unmanagedAdRequest, testDevice);
            }

            // Each optional field is forwarded only when it has a value, so unset ones make no
            // native call.
            if (request.Birthday.HasValue)
            {
                DateTime bday = request.Birthday.GetValueOrDefault();
                // The native call takes the birthday as separate year, month and day integers.
                Externs.GADUSetBirthday(unmanagedAdRequest, bday.Year, bday.Month, bday.Day);
            }

            if (request.Gender.HasValue)
            {
                 // The gender enum is passed as its underlying integer value.
                 Externs.GADUSetGender(unmanagedAdRequest, (int)request.Gender.GetValueOrDefault());
            }

            if (request.TagForChildDirectedTreatment.HasValue)
            {
                Externs.GADUTagForChildDirectedTreatment(
                    unmanagedAdRequest, request.TagForChildDirectedTreatment.GetValueOrDefault());
            }

            foreach (KeyValuePair<string, string> pair in request.Extras)    
            {
                Externs.GADUSetExtra(unmanagedAdRequest, pair.Key, pair.Value);
            }

            Externs.GADUSetRequestAgent(unmanagedAdRequest, "unity-3.0.0");

            // This method does not release the pointer it returns.
            return unmanagedAdRequest;
        }
    }
}
