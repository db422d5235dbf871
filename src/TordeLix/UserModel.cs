/*
 * Serializable user record whose underscore properties wrap the public fields, plus a static
 * lookup of the signed-in user from PlayerPrefs.
 */
using Newtonsoft.Json;
using System;
using UnityEngine;

namespace TordeLix
{
    [Serializable]
    public class UserModel : DbRecord<UserModel>
    {
        private static UserModel CurrentUser { get; set; }
        public int Id;

        public int _Id {
            get { return Id; }
            set { Id = value; }
        }

        public string Nickname;
        
        public string _Nickname
        {
            get { return Nickname; }
            set { Nickname = value; }
        }

        public string Username;
        
        public string SecretKey;

        public string _SecretKey
        {
            get { return SecretKey; }
            set { SecretKey = value; }
        }

        public bool HavePackage;

        public bool _HavePackage
        {
            get { return HavePackage; }
            set { HavePackage = value; }
        }

        /// <summary>
        /// Returns null unless the user is authenticated and a user id is stored. A cached
        /// CurrentUser is returned only when its Id equals the stored id; on a mismatch the method
        /// returns null rather than reloading.
        /// </summary>
        public static UserModel GetCurrentUser()
        {
            if (!VelroraKit.Instance.isAuthenticated()) return null;
            if (!PlayerPrefs.HasKey(VelroraKit.PREFS_USER_ID)) return null;
            if (CurrentUser != null)
            {
                if (CurrentUser.Id == PlayerPrefs.GetInt(VelroraKit.PREFS_USER_ID))
                {
                    return CurrentUser;
                }
                else
                    return null;
            }
            // When there is no cache, the stored profile JSON is deserialized on every call, and
            // the result is not assigned to CurrentUser here.
            return JsonConvert.DeserializeObject<UserModel>(PlayerPrefs.GetString(VelroraKit.PREFS_PROFILE_DATA));
        }
    }
}
