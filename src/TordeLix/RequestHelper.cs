/*
 * Builds the default HTTP header sets on the RequestHelper singleton. Headers and
 * PredictionHeaders share the same device and caching entries and differ in the name under which
 * the stored key is sent. Awake keeps only the instance the Singleton base reports and fills both
 * dictionaries, so both stay null until Awake has run on that instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TordeLix
{
    public class RequestHelper : Singleton<RequestHelper>
    {
        public Dictionary<string, string> Headers;
        public Dictionary<string, string> PredictionHeaders;

        public void Init()
        {
            Headers = new Dictionary<string, string>();
            Headers.Add("Content-Type", "application/json");
            Headers.Add("OS", SystemInfo.operatingSystem);

            Headers.Add("DeviceId", SystemInfo.deviceUniqueIdentifier);

            Headers.Add("DeviceName", SystemInfo.deviceName);

            Headers.Add("Version", "sdk_1.0");

            Headers.Add("Pragma", "no-cache");

            Headers.Add("Cache-Control", "max-age=0, no-cache, no-store");
            
            // The stored key is decrypted before it is sent. When no key has been saved yet, the
            // header is left out entirely.
            if (PlayerPrefs.HasKey(VelroraKit.PREFS_SECRET_KEY))
            {
                Headers.Add("SecretKey", AES.Decrypt(PlayerPrefs.GetString(VelroraKit.PREFS_SECRET_KEY)));
            }
        }

        public void InitPredictionHeaders()
        {
            PredictionHeaders = new Dictionary<string, string>();
            PredictionHeaders.Add("Content-Type", "application/json");
            PredictionHeaders.Add("OS", SystemInfo.operatingSystem);

            PredictionHeaders.Add("DeviceId", SystemInfo.deviceUniqueIdentifier);


            PredictionHeaders.Add("DeviceName", SystemInfo.deviceName);

            PredictionHeaders.Add("Version", "sdk_1.0");
            PredictionHeaders.Add("Browser", "null");
            PredictionHeaders.Add("Pragma", "no-cache");

            PredictionHeaders.Add("Cache-Control", "max-age=0, no-cache, no-store");

            if (PlayerPrefs.HasKey(VelroraKit.PREFS_SECRET_KEY))
            {
                // This is the same stored value that Headers sends as SecretKey, sent here under
                // the Token name.
                PredictionHeaders.Add("Token", AES.Decrypt(PlayerPrefs.GetString(VelroraKit.PREFS_SECRET_KEY)));
            }
        }

        void Awake()
        {
            if (Singleton<RequestHelper>.Instance != this)
            {
                // Extra copies are destroyed before Init runs, so they never rebuild the shared
                // header dictionaries.
                DestroyImmediate(gameObject);
                return;
            }
            Init();
            InitPredictionHeaders();
        }

        public new void OnDestroy()
        {
            base.OnDestroy();
        }
    }
}
