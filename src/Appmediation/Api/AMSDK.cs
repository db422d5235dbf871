/*
 * Static entry point for SDK-wide settings. A single client, fetched once from the factory through
 * reflection when the type is initialized, receives every call unchanged. The ad types are bit
 * flags, so several can be combined in one AutoLoad call.
 */
using System;
using System.Reflection;
using Appmediation.Common;

namespace Appmediation.Api {
    public class AMSDK {
        [Flags]
        public enum AdType {
            /// <summary>
            /// The values are the distinct bits 1, 2 and 4, so Banner | Interstitial is 3, and the
            /// client tests each type with a mask.
            /// </summary>
            Banner = 1 << 0,
            Interstitial = 1 << 1,
            Rewarded = 1 << 2
        }

        /// <summary>
        /// This is set once. If the lookup fails, later uses of AMSDK throw a
        /// TypeInitializationException.
        /// </summary>
        private static readonly IAMSDKClient client = GetAMSDKClient();

        private static IAMSDKClient GetAMSDKClient() {

            Type androidFactory = Type.GetType("Appmediation.AppmediationClientFactory,Assembly-CSharp");
            // The method is found by its exact name, as public and static, so a rename in the
            // factory still compiles but fails here at run time.
            MethodInfo androidFactoryMethod = androidFactory.GetMethod("AMSDKInstance", BindingFlags.Static | BindingFlags.Public);
            return (IAMSDKClient)androidFactoryMethod.Invoke(null, null);           
            
        }
        public static void InitializeSDK (string appKey)
        {
            client.Initialize (appKey);
        }

        public static string GetSDKVersion ()
        {
            return client.GetSDKVersion ();
        }

        public static void AutoLoad (AdType adTypes)
        {
            client.AutoLoad (adTypes);
        }

        public static void SetLoggingMode (bool loggingMode)
        {
            client.SetLoggingMode (loggingMode);
        }

        public static void SetTestMode (bool testMode)
        {
            client.SetTestMode (testMode);
        }
        
        public static void AutoGDPRConsent (bool enabled)
        {
            client.AutoGDPRConsent (enabled);
        }

        // Sets user consent to sharing personal information for targeted ads according to GDPR
        public static void SetUserConsent (bool consent) 
        {
            client.SetUserConsent (consent);
        }

        // Gets User consent for sharing personal information for targeted ads
        public static bool GetUserConsent ()
        {
            return client.GetUserConsent ();
        }

        public static void ShowGDPRMessage () 
        {
            client.ShowGDPRMessage ();
        }

        // Sets supplementary user identifier for AppMediation back-end
        public static void SetUserIdentifier (string identifier) {
            client.SetUserIdentifier (identifier);
        }
    }
}
