/*
 * Unity singleton client for a game backend: most public methods fill a RequestBuilder for
 * VelroraServer.Core, VelroraServer.Prediction or a literal URL, add URL parts and parameters, and
 * return what Build yields, forwarding autoFire and forceRetry. Session state lives in
 * PlayerPrefs: an encrypted secret key decides isAuthenticated, UpdateProfileData writes a JSON
 * profile, and an encrypted cloud save has its own key. Sign-in calls give Build a lambda that
 * passes the response to UpdateProfileData, which stores the key, reruns RequestHelper setup and
 * posts any Firebase token parked while signed out. A coroutine downloads avatars, crops them to a
 * circle and caches them, with fallbacks.
 */
using System;
using System.Collections;

namespace TordeLix
{
    public class VelroraKit : Singleton<VelroraKit>
    {
        // temporary fix variable (this shouldn't be here or even being used at all)
        public UnityEngine.Texture2D ProfileAvatarPlaceholder;
        /// <summary>
        /// Holds the sprite most recently produced by the avatar methods, whether it came from a
        /// download, the disk cache or the placeholder. NonSerialized keeps Unity from saving it
        /// with the component.
        /// </summary>
        [NonSerialized] public UnityEngine.Sprite AvatarSprite;

        /// <summary>
        /// PlayerPrefs keys shared across this class. The secret key and the cloud data are stored
        /// AES-encrypted, while the profile is stored as plain JSON. LogOut removes all of them
        /// through PlayerPrefs.DeleteAll.
        /// </summary>
        public static readonly string PREFS_SECRET_KEY = "game_secret_key";
        public static readonly string PREFS_PROFILE_DATA = "user_profile_data";
        public static readonly string PREFS_CLOUD_DATA = "game_cloud_date";
        /// <summary>
        /// Unlike the keys above, this one is not readonly, so other code can reassign it.
        /// UpdateProfileData writes the profile Id under whatever value it holds at that moment.
        /// </summary>
        public static string PREFS_USER_ID = "velrora_current_user_id";

        /// <summary>
        /// Must be changed from -1 before Awake runs, normally in the Inspector, or Awake throws.
        /// It is sent as GameKey on login, register, verify and guest calls, and it is the key
        /// argument passed to AES.Decrypt in getLocalCloudData.
        /// </summary>
        public int GameID = -1;

        /// <summary>
        /// Returns Unity's persistentDataPath unchanged, a writable folder that is kept between
        /// runs of the app.
        /// </summary>
        public string getCacheDir()
        {
            return UnityEngine.Application.persistentDataPath;
        }

        /// <summary>
        /// Maps a 10-character key from getRandomStringKey to a callback. Dictionary.Add throws
        /// ArgumentException if a generated key is already present, so two registrations must never
        /// draw the same key.
        /// </summary>
        internal System.Collections.Generic.Dictionary<string, VelroraCallback> CallbacksDictionary = new System.Collections.Generic.Dictionary<string, VelroraCallback>();

        public bool DebugMode = true;

        //callback delegates
        public delegate void VelroraCallback(
            bool status, string response, string message, int code
        );

        /// <summary>
        /// Callback shape the request methods hand to Build: a status flag, a typed response, a
        /// message and a code. Failures produced locally use status false with a null response, as
        /// PostLocalCloudModel does with code -1 and FetchProfileData with code 401.
        /// </summary>
        public delegate void VelroraGenericCallback<T>(
            bool status, T response, string message, int code
        );

        /// <summary>
        /// Receives the avatar sprite. The avatar methods store the same sprite in AvatarSprite
        /// before they invoke this callback.
        /// </summary>
        public delegate void AvatarSpriteCallback(UnityEngine.Sprite avatar);


        #region simple fetch api calls

        /// <summary>
        /// Keeps one live instance. A duplicate destroys its whole GameObject at once and returns
        /// before the GameID check, so only the surviving instance validates its configuration.
        /// </summary>
        private void Awake()
        {
            if (Instance != this)
            {
                UnityEngine.Object.DestroyImmediate(gameObject); // DESTROY GAME OBJECT

                return;
            }

            // -1 is the field's default value, so reaching this branch means GameID was never
            // configured. Throwing here reports the problem at startup rather than on the first
            // request that would send GameKey -1.
            if (GameID == -1)
            {
                throw new UnityEngine.UnityException("Velrora GameID not set");
            }

        }

        /// <summary>
        /// Attaches the token handler before subscribing to the topic named by
        /// Market.mymarket.FCMTopic. SubscribeAsync returns a task that is not awaited, so Start
        /// finishes before the subscription does.
        /// </summary>
        private void Start()
        {
            //FireBase
            Firebase.Messaging.FirebaseMessaging.TokenReceived += new System.EventHandler<Firebase.Messaging.TokenReceivedEventArgs>(OnTokenReceived);
            Firebase.Messaging.FirebaseMessaging.SubscribeAsync(Market.mymarket.FCMTopic);


        }

        /// <summary>
        /// Routes a fresh Firebase registration token. The token is always kept in
        /// Market.fcm_token. With a stored secret key it is sent at once through
        /// Market.UpdateFcm_token; otherwise it is parked in PlayerPrefs under "fcm_token", where
        /// UpdateProfileData picks it up after the next sign-in.
        /// </summary>
        private void OnTokenReceived(object sender, Firebase.Messaging.TokenReceivedEventArgs token)
        {
            //save token in velrora api
            Market.fcm_token = token.Token;
            UnityEngine.Debug.logger.Log("----Firebase TokenReceived=" + token.Token);
            if (isAuthenticated())
            {
                Market.UpdateFcm_token();
            }
            else
            {
                UnityEngine.PlayerPrefs.SetString("fcm_token", token.Token);
                UnityEngine.Debug.Log("write fcm_token to playerprefs");
            }


        }

        /// <summary>
        /// Posts the token as FcmId to pushnotification/UpdateUserFcmId. UpdateProfileData calls
        /// this with the parked PlayerPrefs token, passing autoFire and forceRetry as true. No
        /// callback is given to Build.
        /// </summary>
        public RequestClass<string> UpdateFcmToken(string token, bool autoFire = true, bool forceRetry = true)
        {
            //update firebase token in gameara
            UnityEngine.Debug.Log("-------UpdateFcmToken=" + token);
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("pushnotification")
                .AddUrlPart("UpdateUserFcmId");
            requestBuilder.AddParam("FcmId", token);

            return requestBuilder.Build<string>(autoFire, forceRetry);
        }

        /// <summary>
        /// Marks a notification as delivered by posting State 1 to pushnotification/ChangeState.
        /// SendSeenReport posts State 2 to the same endpoint.
        /// </summary>
        public RequestClass<string> SendDeliverReport(int notificationId, bool autoFire = true, bool forceRetry = true)
        {
            //send notification id to server 
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("pushnotification")
                .AddUrlPart("ChangeState");
            requestBuilder.AddParam("NotificationId", notificationId)
                            .AddParam("State", 1);

            return requestBuilder.Build<string>(autoFire, forceRetry, null, null);

        }
        /// <summary>
        /// Differs from SendDeliverReport in two ways: the State value is 2, and Build gets a fifth
        /// argument of false. GetSettings passes true in that position.
        /// </summary>
        public RequestClass<string> SendSeenReport(int notificationId, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("pushnotification")
                .AddUrlPart("ChangeState");
            requestBuilder.AddParam("NotificationId", notificationId)
                            .AddParam("State", 2);

            return requestBuilder.Build<string>(autoFire, forceRetry, null, null, false);
        }

        /// <summary>
        /// Has the signature of Firebase's MessageReceived handler, so it can be passed to
        /// AddFCMReciever. It only logs.
        /// </summary>
        public void OnMessageReceived(object sender, Firebase.Messaging.MessageReceivedEventArgs e)
        {
            UnityEngine.Debug.logger.Log("TESTER: OnMessageReceived");
        }


        /// <summary>
        /// Forwards to the Singleton base class so its teardown still runs when this component is
        /// destroyed.
        /// </summary>
        public void OnDestroy()
        {
            base.OnDestroy();
        }

        /// <summary>
        /// User signup api call
        /// </summary>
        /// 

        public void RegisterForToken(string email, string password, VelroraGenericCallback<UserModel> callback)
        {
            // Calls Login with autoFire and forceRetry both true. The returned profile and key are
            // therefore stored through Login's UpdateProfileData lambda.
            Login(email, password, callback, true, true);
        }

        #region offlineDataStuff


        /// <summary>
        /// Returns default(T) when no save exists, which is null for reference types and zero or
        /// false for value types. Otherwise it parses the decrypted string into T with Json.NET.
        /// </summary>
        public T getLocalCloudModel<T>()
        {
            string plaindata = getLocalCloudData();
            if (plaindata != null)
                return Newtonsoft.Json.JsonConvert.DeserializeObject<T>(plaindata);
            return default(T);
        }

        /// <summary>
        /// Serializes with Json.NET, encrypts the JSON with AES.Encrypt and overwrites any earlier
        /// save. The method returns true on every path that completes; an exception thrown while
        /// serializing or encrypting propagates to the caller instead.
        /// </summary>
        public bool SaveAsLocalCloudModel(object serializable)
        {
            string plaindata = Newtonsoft.Json.JsonConvert.SerializeObject(serializable);
            UnityEngine.PlayerPrefs.SetString(PREFS_CLOUD_DATA, AES.Encrypt(plaindata));
            return true;
        }

        /// <summary>
        /// Unity's GetString returns an empty string for a missing key, so a missing save and an
        /// empty save both come back as null. getLocalCloudModel turns that null into default(T).
        /// </summary>
        private string getLocalCloudData()
        {
            string encrypted = UnityEngine.PlayerPrefs.GetString(PREFS_CLOUD_DATA);
            if (string.IsNullOrEmpty(encrypted))
            {
                return null;
            }
            return AES.Decrypt(encrypted, GameID.ToString());

        }
        #endregion



        #region guest recover api

        /// <summary>
        /// Upgrades a guest account. Any identifier containing "@" is sent as Email and anything
        /// else as Phone, so "me@host" goes as Email and "12345" as Phone. Nickname is sent only
        /// when it is non-empty; Password is always sent.
        /// </summary>
        public RequestClass<string> UpgradeGuest(string PhoneOrEmail, string password, string nickname, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            //check if email or phone
            if (PhoneOrEmail.Contains("@"))
            {
                requestBuilder.AddParam("Email", PhoneOrEmail);
            }
            else
            {
                requestBuilder.AddParam("Phone", PhoneOrEmail);
            }


            if (!string.IsNullOrEmpty(nickname))
                requestBuilder.AddParam("Nickname", nickname);
            requestBuilder.AddUrlPart("user").AddUrlPart("upgradeguest");
            requestBuilder.AddParam("Password", password);

            requestBuilder.Method(Verb.POST);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        /// <summary>
        /// Confirms a guest upgrade with the code from the server, using the same "@" routing as
        /// UpgradeGuest and adding GameKey. Build gets no lambda, so unlike Verify this call does
        /// not store the returned profile locally.
        /// </summary>
        public RequestClass<UserModel> VerifyGuest(string ActivitionCode, string EmailOrPhone, VelroraGenericCallback<UserModel> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);

            requestBuilder.AddUrlPart("user").AddUrlPart("verifyguest");

            //check for either phone 
            if (EmailOrPhone.Contains("@"))
            {
                requestBuilder.AddParam("Email", EmailOrPhone);
            }
            else
            {
                requestBuilder.AddParam("Phone", EmailOrPhone);
            }

            requestBuilder
                .AddParam("GameKey", GameID)
                .AddParam("ActivitionCode", ActivitionCode)
                .Method(Verb.POST);

            return requestBuilder.Build(autoFire, forceRetry, callback);

        }

        #endregion

        /// <summary>
        /// post score api
        /// </summary>
        /// <param name="score"></param>
        /// <param name="callback"></param>
        public RequestClass<PostScroreModel> PostScore(Score score, VelroraGenericCallback<PostScroreModel> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Sends the four Score fields to LeaderBoard/postpoint. score must be non-null because
            // its fields are read directly.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);

            requestBuilder
                .Method(Verb.POST)
                .AddParam("Point", score.Point)
                .AddParam("ParameterKey", score.ParameterKey)
                .AddParam("TraceId", score.TraceId)
                .AddParam("Timestamp", score.Timestamp)
                .AddUrlPart("LeaderBoard")
                .AddUrlPart("postpoint");

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }



        #region subscribe package calls

        /// <summary>
        /// Requests subscribepackage/getall with pagesize fixed at 1.
        /// </summary>
        public RequestClass<System.Collections.Generic.List<Package>> GetPackageList(VelroraGenericCallback<System.Collections.Generic.List<Package>> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.GET)
                .AddUrlPart("subscribepackage")
                .AddUrlPart("getall").AddParam("pagesize", 1);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        /// <summary>
        /// Joins a package using only its Id. CancelPackage(Package), by contrast, sends both the
        /// Id and the SKU.
        /// </summary>
        public RequestClass<string> SubsctibePackage(Package package, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("subscribepackage")
                .AddUrlPart("join")
                .AddParam("SubscribePackageId", package.Id);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        /// <summary>
        /// Completes a code-based subscription by phone. Build gets no lambda here, unlike the SKU
        /// overload, so this call leaves the local HavePackage flag unchanged.
        /// </summary>
        public RequestClass<UserModel> VerifySubscribe(int packageId, string code, string phone, VelroraGenericCallback<UserModel> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("subscribepackage")
                .AddUrlPart("joinverify")
                .AddParam("Phone", phone)
                .AddParam("SubscribePackageId", packageId)
                .AddParam("Code", code);

            return requestBuilder.Build<UserModel>(autoFire, forceRetry, callback);
        }

        /// <summary>
        /// Store-purchase overload. SKU and SKUToken are always sent. The three source fields are
        /// sent together only when sourceChannel is non-empty: the version comes from
        /// Application.version and the platform is fixed to "android".
        /// </summary>
        public RequestClass<int?> VerifySubscribe(string sku, string skuToken, string sourceChannel, VelroraGenericCallback<int?> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("subscribepackage")
                .AddUrlPart("joinverify")
                .AddParam("SKU", sku)
                .AddParam("SKUToken", skuToken);
            if (!string.IsNullOrEmpty(sourceChannel))
            {
                requestBuilder.AddParam("SourceChannel", sourceChannel);
                requestBuilder.AddParam("SourcePlatformVersion", UnityEngine.Application.version);
                requestBuilder.AddParam("SourcePlatform", "android");
            }
            return requestBuilder.Build<int?>(autoFire, forceRetry, callback, res =>
            {
                // Re-reads the stored profile, sets HavePackage and saves the profile back through
                // UpdateProfileData. If that model has no SecretKey, the stored token is left as
                // it is. Any parked "fcm_token" is posted again.
                var profile = getLocalProfileData();
                profile.HavePackage = true;
                UpdateProfileData(profile);
            });
        }
        /// <summary>
        /// Resends the registration code, routing the identifier by "@" in the same way as
        /// Register.
        /// </summary>
        public RequestClass<string> ResendVerifyCodeRegister(string phoneOrEmail, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("user")
                .AddUrlPart("resendregisterCode");
            //check for email or phone
            if (phoneOrEmail.Contains("@"))
            {
                requestBuilder.AddParam("Email", phoneOrEmail);
            }
            else
            {
                requestBuilder.AddParam("Phone", phoneOrEmail);
            }

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }
        /// <summary>
        /// The parameter name suggests either form, but the value is always sent as Phone; no "@"
        /// check is made here.
        /// </summary>
        public RequestClass<string> RequestOTPCode(string phoneOrEmail, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("otp")
                .AddUrlPart("requestcode");

            requestBuilder.AddParam("Phone", phoneOrEmail);
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        #region Prediction api calls
        /// <summary>
        /// Syncs the user with the prediction server. The Provider value comes from
        /// Market.mymarket.VelroraKit_RequestOTPCode(). The local variable named Instance hides the
        /// inherited Instance member for the rest of this method.
        /// </summary>
        public RequestClass<string> PredictionAuthenticate(VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Prediction);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("user")
                .AddUrlPart("sync");
            string Instance = string.Empty;
            Instance = Market.mymarket.VelroraKit_RequestOTPCode();
            requestBuilder.AddParam("Provider", Instance);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        /// <summary>
        /// Sets and ClubMemberId are typed object and passed to AddParam as given, so how they
        /// appear in the request depends on how RequestBuilder encodes them.
        /// </summary>
        public RequestClass<string> PredictedSubmit(
                int MatchId, int HomeClubId,
                int HomeClubScore, int AwayClubId,
                int AwayClubScore, object Sets,
                object ClubMemberId,
                VelroraGenericCallback<string> callback,
                bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Prediction);

            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("match")
                .AddUrlPart("predict");

            requestBuilder
                .AddParam("MatchId", MatchId)
                .AddParam("HomeClubId", HomeClubId)
                .AddParam("HomeClubScore", HomeClubScore)
                .AddParam("AwayClubId", AwayClubId)
                .AddParam("AwayClubScore", AwayClubScore)
                .AddParam("Sets", Sets)
                .AddParam("ClubMemberId", ClubMemberId);


            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<System.Collections.Generic.List<PredictionModels.PredictionMineModel>> GetMinePredictions(int page, int eventid, VelroraGenericCallback<System.Collections.Generic.List<PredictionModels.PredictionMineModel>> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Uses a fixed query for one event: up to 70 predictions ordered by id with order
            // "dsc". pagesize is sent as the string "70" here, while GetPackageList passes an int.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Prediction);
            requestBuilder
                .Method(Verb.GET)
                .AddUrlPart("prediction")
                .AddUrlPart("get");
            requestBuilder.AddParam("eventid", eventid);
            requestBuilder.AddParam("pagesize", "70");
            requestBuilder.AddParam("orderby", "id");
            requestBuilder.AddParam("order", "dsc");
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }


        public RequestClass<System.Collections.Generic.List<PredictionModels.PredictionEventModel>> GetAllEventPrediction(int page, VelroraGenericCallback<System.Collections.Generic.List<PredictionModels.PredictionEventModel>> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Requests event/get on the prediction server with no query parameters.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Prediction);
            requestBuilder
                .Method(Verb.GET)
                .AddUrlPart("event")
                .AddUrlPart("get");
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }


        public RequestClass<System.Collections.Generic.List<PredictionModels.PredictionMatchModel>> GetAllMatchPrediction(int page, int eventid, VelroraGenericCallback<System.Collections.Generic.List<PredictionModels.PredictionMatchModel>> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Returns the matches of one event ordered by predictiondeadline ascending, with
            // pagesize fixed at "70".
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Prediction);
            requestBuilder
                .Method(Verb.GET)
                .AddUrlPart("match")
                .AddUrlPart("get");

            requestBuilder.AddParam("eventid", eventid);
            requestBuilder.AddParam("order", "asc");
            requestBuilder.AddParam("pagesize", "70");
            requestBuilder.AddParam("orderby", "predictiondeadline");
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<System.Collections.Generic.List<PredictionModels.MostPredictionModel>> MostPredicted(int matchID, VelroraGenericCallback<System.Collections.Generic.List<PredictionModels.MostPredictionModel>> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Asks for the most common predictions for a single match id.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Prediction);
            requestBuilder
                .Method(Verb.GET)
                .AddUrlPart("prediction")
                .AddUrlPart("mostpredicted");
            requestBuilder.AddParam("matchid", matchID);
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<PredictionModels.PredictionCountModel> PredictedCount(int page, int eventid, VelroraGenericCallback<PredictionModels.PredictionCountModel> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Requests the number of predictions made for one event.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Prediction);
            requestBuilder
                .Method(Verb.GET)
                .AddUrlPart("prediction")
                .AddUrlPart("predictedcount");
            requestBuilder.AddParam("eventid", eventid);
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }


        public RequestClass<PredictionModels.MergedPredictionLeaderBoardItemModel> PredictionLeaderboard(int Index, int Size, int eventid, VelroraGenericCallback<PredictionModels.MergedPredictionLeaderBoardItemModel> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Paging here goes through Page(Index, Size) instead of literal pagesize parameters.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Prediction);
            requestBuilder.Method(Verb.GET).AddUrlPart("prediction").AddUrlPart("getleaderboard");
            requestBuilder.AddParam("eventid", eventid).Page(Index, Size);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }



        #endregion
        /// <summary>
        /// Confirms an OTP code and signs the user in. Each optional source field is added only if
        /// that field is non-empty, unlike MakeReady, where a single sourceChannel check controls
        /// all three. The lambda saves the returned profile and secret key through
        /// UpdateProfileData.
        /// </summary>
        public RequestClass<UserModel> ConfirmOTPCode(
            string phoneOrEmail, string otpCode,
            VelroraGenericCallback<UserModel> callback,
             string SourcePlatform = null,
             string SourceChannel = null,
             string SourceVersion = null,
            bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("otp")
                .AddUrlPart("confrimcode");

            requestBuilder
                .AddParam("Phone", phoneOrEmail)
                .AddParam("Code", otpCode);
            if (!string.IsNullOrEmpty(SourcePlatform))
                requestBuilder.AddParam("SourcePlatform", SourcePlatform);
            if (!string.IsNullOrEmpty(SourceChannel))
                requestBuilder.AddParam("SourceChannel", SourceChannel);
            if (!string.IsNullOrEmpty(SourceVersion))
                requestBuilder.AddParam("SourceVersion", SourceVersion);

            return requestBuilder.Build(autoFire, forceRetry, callback, res =>
            {
                UpdateProfileData(res);
            });
        }


        /// <summary>
        /// Resends the guest-upgrade code, using the same "@" routing as UpgradeGuest.
        /// </summary>
        public RequestClass<string> ResendVerifyCodeForUpgrade(string phoneOrEmail, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("user")
                .AddUrlPart("resendguestCode");
            if (phoneOrEmail.Contains("@"))
            {
                requestBuilder.AddParam("Email", phoneOrEmail);
            }
            else
            {
                requestBuilder.AddParam("Phone", phoneOrEmail);
            }
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        /// <summary>
        /// Cancels by Id and SKU. The lambda re-reads the stored profile, clears HavePackage and
        /// saves the profile again.
        /// </summary>
        public RequestClass<string> CancelPackage(Package package, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("subscribepackage")
                .AddUrlPart("cancel")
                .AddParam("SubscribePackageId", package.Id)
                .AddParam("SKU", package.SKU);

            return requestBuilder.Build(autoFire, forceRetry, callback, res =>
            {
                var profile = getLocalProfileData();
                profile.HavePackage = false;
                UpdateProfileData(profile);
            });
        }
        /// <summary>
        /// SKU-only variant. It resets HavePackage locally in the same way.
        /// </summary>
        public RequestClass<string> CancelPackage(string sku, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("subscribepackage")
                .AddUrlPart("cancel")
                .AddParam("SKU", sku);

            return requestBuilder.Build(autoFire, forceRetry, callback, res =>
            {
                var profile = getLocalProfileData();
                profile.HavePackage = false;
                UpdateProfileData(profile);
            });
        }


        /// <summary>
        /// Reads the flag from the stored profile without making a request. It therefore shows the
        /// last saved value, which VerifySubscribe(sku) and CancelPackage change.
        /// </summary>
        public bool HavePackage()
        {
            return getLocalProfileData().HavePackage;
        }
        #endregion

        #region checkfor dirty data

        /// <summary>
        /// Returns true only when GetAuthToken yields a non-empty string. No request is made and
        /// the key is not checked with the server.
        /// </summary>
        public bool isAuthenticated()
        {
            return !string.IsNullOrEmpty(GetAuthToken());
        }

        public bool isCloudDataDirty()
        {
            return false;
        }
        #endregion

        #region manage data:



        public void TrySyncingLocalScoresWithRemoteService(long expire_seconds, VelroraCallback callback)
        {
            string insert_id = null;
            if (callback != null)
            {
                insert_id = getRandomStringKey();
                CallbacksDictionary.Add(insert_id, callback);
            }
        }

        public void TrySyncingLocalScoresWithRemoteService(VelroraCallback callback)
        {
            TrySyncingLocalScoresWithRemoteService(0, callback);
        }



        #endregion

        #region login & tokens and ..

        /// <summary>
        /// 
        /// Places the secret key given by server in the playerprefs. this key should be used in
        /// all furture calls to the server
        /// </summary>
        /// <param name="token"></param>
        private void UpdateUserToken(string token)
        {
            // Stores the key encrypted under PREFS_SECRET_KEY, replacing any earlier one. The two
            // RequestHelper calls run after this write; the same pair also follows the wipe in
            // LogOut.
            string encrypted_token = AES.Encrypt(token);
            UnityEngine.PlayerPrefs.SetString(PREFS_SECRET_KEY, encrypted_token);

            //ugly, need to move elsewhere!
            Singleton<RequestHelper>.Instance.Init();
            Singleton<RequestHelper>.Instance.InitPredictionHeaders();

        }

        /// <summary>
        /// Unity returns an empty string when the key was never saved, and that empty string is
        /// passed to AES.Decrypt unchanged.
        /// </summary>
        private string GetAuthToken()
        {
            var encrypted_token = UnityEngine.PlayerPrefs.GetString(PREFS_SECRET_KEY);
            return AES.Decrypt(encrypted_token);
        }

        /// <summary>
        /// Persists a signed-in profile, and the order of steps matters. The secret key is stored
        /// first and then nulled on the model, so the JSON under PREFS_PROFILE_DATA does not
        /// contain it. A model without a key leaves the stored token unchanged. A null Profile
        /// skips both steps but still reaches the token post below.
        /// </summary>
        private void UpdateProfileData(UserModel Profile)
        {
            if (Profile != null && !string.IsNullOrEmpty(Profile.SecretKey))
            {
                UpdateUserToken(Profile.SecretKey);
            }

            if (Profile != null)
            {
                // save all user data locally
                Profile.SecretKey = null;
                UnityEngine.PlayerPrefs.SetInt(PREFS_USER_ID, Profile.Id);
                UnityEngine.PlayerPrefs.SetString(PREFS_PROFILE_DATA, Newtonsoft.Json.JsonConvert.SerializeObject(Profile));
            }


            //post an old token update in the background

            if (UnityEngine.PlayerPrefs.HasKey("fcm_token"))
            {
                UpdateFcmToken(UnityEngine.PlayerPrefs.GetString("fcm_token"), true, true);
                UnityEngine.Debug.Log("----fcm_token= " + UnityEngine.PlayerPrefs.GetString("fcm_token"));
            }
            else
            {
                UnityEngine.Debug.Log("----fcm_token= no token in fcm_token@ PlayerPrefs");
            }

        }

        /// <summary>
        /// Signs out by erasing every PlayerPrefs entry, not only this class's keys. The secret
        /// key, profile, user id, cloud save and parked fcm_token are all removed, together with
        /// any other data the game keeps in PlayerPrefs.
        /// </summary>
        public void LogOut()
        {
            UnityEngine.PlayerPrefs.DeleteAll();
            //ugly, need to move elsewhere!
            Singleton<RequestHelper>.Instance.Init();
            Singleton<RequestHelper>.Instance.InitPredictionHeaders();
        }


        #endregion

        /// <summary>
        /// Password is sent only together with a non-empty oldPassword, so a new password with an
        /// empty old one is dropped without notice. When both are empty, only Nickname is sent, and
        /// only if it is set. The lambda saves the returned profile.
        /// </summary>
        public RequestClass<UserModel> UpdateProfile(string nickname, string oldPassword, string password, VelroraGenericCallback<UserModel> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("user")
                .AddUrlPart("updateprofile")

                .Method(Verb.POST);

            if (!string.IsNullOrEmpty(nickname))
                requestBuilder.AddParam("Nickname", nickname);

            if (!string.IsNullOrEmpty(oldPassword))
                requestBuilder
                    .AddParam("OldPassword", oldPassword)
                    .AddParam("Password", password);

            return requestBuilder.Build(autoFire, forceRetry, callback, res => UpdateProfileData(res));
        }


        /// <summary>
        /// Fetches one competitor's rank on the given leaderboard.
        /// </summary>
        public RequestClass<LeaderBoardUserRank> GetUserRank(int leaderBoardId, int userId, VelroraGenericCallback<LeaderBoardUserRank> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder.AddUrlPart("LeaderBoard")
                .AddUrlPart("getCompetiterrank")
                .Method(Verb.GET)
                .AddParam("leaderBoardId", leaderBoardId)
                .AddParam("CompetitorUserId", userId);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }



        #region api/user calls

        private void internalPostScore(string typename, string value, VelroraCallback callback)
        {
            string insert_id = null;
            if (callback != null)
            {
                insert_id = getRandomStringKey();
                CallbacksDictionary.Add(insert_id, callback);
            }
        }


        /// <summary>
        /// Copies the pixels inside a circle of radius r around (cx, cy) and clears the rest of the
        /// square. Example for a 200x100 source from ReloadAvatarImage: r = 50, cx = 100, cy = 50,
        /// so the result is (ceil 150 - 50) by (ceil 100 - 0) = 100x100, i runs from 50 to 149, j
        /// from 0 to 99, and source pixel (100, 50) lands at (50, 50).
        /// </summary>
        private UnityEngine.Texture2D CalculateCircleTexture(int h, int w, float r, float cx, float cy, UnityEngine.Texture2D sourceTex)
        {
            // The texture is sized to the 2r by 2r square written at the origin below. h and w do
            // not set its size. ReloadAvatarImage passes width then height here.
            UnityEngine.Texture2D tex = new UnityEngine.Texture2D(
                UnityEngine.Mathf.CeilToInt(cx + r) - (int)(cx - r),
                UnityEngine.Mathf.CeilToInt(cy + r) - (int)(cy - r));
            // The lower bounds are truncated with (int), while the upper bounds compare against
            // the float values. A fractional centre therefore still covers the whole 2r span.
            for (int i = (int)(cx - r); i < cx + r; i++)
            {
                for (int j = (int)(cy - r); j < cy + r; j++)
                {
                    float dx = i - cx;
                    float dy = j - cy;

                    float distance = UnityEngine.Mathf.Sqrt(dx * dx + dy * dy);
                    // Using <= keeps pixels that lie exactly on the edge. Every other pixel in the
                    // square is set to Color.clear, which is fully transparent.
                    if (distance <= r)
                    {

                        tex.SetPixel(
                            i - (int)(cx - r),
                            j - (int)(cy - r),
                            sourceTex.GetPixel(i, j)
                        );
                    }
                    else
                    {
                        tex.SetPixel(i - (int)(cx - r), j - (int)(cy - r), UnityEngine.Color.clear);
                    }
                }
            }
            // Apply pushes the SetPixel edits to the GPU copy of the texture, which is what the
            // sprite renders from.
            tex.Apply();
            return tex;
        }




        #region avatar methods

        /// <summary>
        /// Fallback for a failed download. It loads the cached file at filepath if that file
        /// exists; otherwise it builds a sprite from ProfileAvatarPlaceholder, which must be
        /// assigned. Both branches use a centre pivot and store the sprite in AvatarSprite before
        /// invoking the callback.
        /// </summary>
        private void AnswerFetchAvatarWithLocalImageCopyOrPlaceHolder(string filepath, AvatarSpriteCallback callback)
        {
            if (filepath != null && System.IO.File.Exists(filepath))
            {
                UnityEngine.Debug.logger.Log("using file :" + filepath);
                byte[] imageBytes = System.IO.File.ReadAllBytes(filepath);
                // The 1x1 size is only a placeholder; LoadImage resizes the texture to match the
                // decoded image.
                UnityEngine.Texture2D texture = new UnityEngine.Texture2D(1, 1);
                texture.LoadImage(imageBytes);
                AvatarSprite = UnityEngine.Sprite.Create(texture, new UnityEngine.Rect(0f, 0f, texture.width, texture.height), new UnityEngine.Vector2(0.5f, 0.5f));
                callback(AvatarSprite);
            }
            else
            {
                UnityEngine.Debug.logger.Log("using plavceholder avatar");
                AvatarSprite = UnityEngine.Sprite.Create(ProfileAvatarPlaceholder, new UnityEngine.Rect(0f, 0f, ProfileAvatarPlaceholder.width, ProfileAvatarPlaceholder.height), new UnityEngine.Vector2(0.5f, 0.5f));
                callback(AvatarSprite);
            }
        }

        /// <summary>
        /// This is a coroutine, so it must be started with StartCoroutine. yield return on the WWW
        /// resumes it once the download finishes. On success the full image and its circle crop are
        /// cached side by side and one of them becomes the sprite; on an error the cached square
        /// file or the placeholder is used.
        /// </summary>
        private IEnumerator ReloadAvatarImage(string url, string filepath, bool circled, AvatarSpriteCallback callback)
        {
            UnityEngine.WWW www;
            www = new UnityEngine.WWW(url);
            yield return www;

            if (www != null && string.IsNullOrEmpty(www.error))
            {

                // The texture is created at the downloaded size before LoadImageIntoTexture fills
                // it. The WWW is then disposed and set to null, because only the texture is used
                // after this point.
                UnityEngine.Texture2D texture = new UnityEngine.Texture2D(www.texture.width, www.texture.height, UnityEngine.TextureFormat.DXT1, false);
                www.LoadImageIntoTexture(texture);
                www.Dispose();
                www = null;

                // Passes the width, the height, half the shorter side as the radius, and the image
                // centre. For example, a 300x200 image gives r = 100 with the centre at (150,
                // 100).
                UnityEngine.Texture2D circle_texture = CalculateCircleTexture(
                  texture.width, texture.height,
                  UnityEngine.Mathf.Min(texture.width, texture.height) / 2f, texture.width / 2f, texture.height / 2f,
                  texture);

                // Old cache files are deleted before the new ones are written. The circle copy's
                // name is filepath with "circle.png" appended, so "avatar.png" becomes
                // "avatar.pngcircle.png".
                if (System.IO.File.Exists(filepath))
                {
                    System.IO.File.Delete(filepath);
                }
                if (System.IO.File.Exists(filepath + "circle.png"))
                {
                    System.IO.File.Delete(filepath + "circle.png");
                }
                // A failed write is only logged. The sprite below is still built from the textures
                // held in memory.
                try
                {
                    System.IO.File.WriteAllBytes(filepath, texture.EncodeToPNG());
                    System.IO.File.WriteAllBytes(filepath + "circle.png", circle_texture.EncodeToPNG());
                }
                catch (System.Exception e)
                {
                    UnityEngine.Debug.logger.Log("TordeLix: Failed writing Avatar cache: " + e.Message);
                }


                // circled chooses between the crop and the full texture, both for the sprite's
                // source and for its rect size.
                AvatarSprite = UnityEngine.Sprite.Create(circled ? circle_texture : texture,
                    new UnityEngine.Rect(0f, 0f, circled ? circle_texture.width : texture.width,
                    circled ? circle_texture.height : texture.height),
                    new UnityEngine.Vector2(0.5f, 0.5f));
                callback(AvatarSprite);
            }
            else
            {
                // The fallback reads filepath, which holds the uncropped copy, whatever value
                // circled has.
                AnswerFetchAvatarWithLocalImageCopyOrPlaceHolder(filepath, callback);
            }
        }

        #endregion

        #region randomers
        /// <summary>
        /// Builds a 10-character key from a 36-symbol alphabet. Random.Range with int bounds
        /// excludes the upper bound, so the indices run from 0 to 35. Keys are random, so two calls
        /// can return the same key.
        /// </summary>
        private string getRandomStringKey()
        {
            string keys = "qwertyuiopasdfghjklZxcvbnm1234567890";
            String Key = String.Empty;
            for (int i = 0; i < 10; i++)
            {
                Key += (keys[UnityEngine.Random.Range(0, keys.Length)]);
            }
            return Key;
        }

        #endregion

        /// <summary>
        /// Uploads the stored cloud save. If no save exists, it reports failure through the
        /// callback with code -1 and returns null without building a request, so callers must
        /// handle a null result.
        /// </summary>
        public RequestClass<string> PostLocalCloudModel(VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            if (!UnityEngine.PlayerPrefs.HasKey(PREFS_CLOUD_DATA))
            {
                callback(false, null, "Save cloud before", -1);
                return null;
            }

            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            // The decrypted save is read twice: once for the log line and once for the Data
            // parameter.
            UnityEngine.Debug.logger.Log(getLocalCloudData());
            requestBuilder
                .AddUrlPart("storage")
                .AddUrlPart("set")

                .AddParam("Data", getLocalCloudData());
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }


        /// <summary>
        /// Prepares an account from phone and password. GameKey comes from the caller as a string
        /// rather than from GameID. The source fields follow the same rule as VerifySubscribe(sku),
        /// and the lambda saves the returned profile.
        /// </summary>
        public RequestClass<UserModel> MakeReady(string Phone, string Password, string GameKey, string sourceChannel, VelroraGenericCallback<UserModel> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);

            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("user")
                .AddUrlPart("makeready")
                .AddParam("Phone", Phone)
                .AddParam("Password", Password)
                .AddParam("GameKey", GameKey);
            if (!string.IsNullOrEmpty(sourceChannel))
            {
                requestBuilder.AddParam("SourceChannel", sourceChannel);
                requestBuilder.AddParam("SourcePlatformVersion", UnityEngine.Application.version);
                requestBuilder.AddParam("SourcePlatform", "android");
            }

            return requestBuilder.Build(autoFire, forceRetry, callback, res => UpdateProfileData(res));
        }









        /// <summary>
        /// Lists this game's leaderboards, selected by sending GameID as gamekey, with paging from
        /// Index and Size.
        /// </summary>
        public RequestClass<System.Collections.Generic.List<LeaderBoardModel>> GetLeaderBoards(VelroraGenericCallback<System.Collections.Generic.List<LeaderBoardModel>> callback, int Index, int Size, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("LeaderBoard")
                .AddUrlPart("GetLeaderBoardsByGamekey")
                .AddParam("gamekey", GameID);
            requestBuilder.Method(Verb.GET).Page(Index, Size);
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }


        /// <summary>
        /// Requests points from four leaderboards in one call, each id under its own parameter
        /// name. The result is a single merged model, paged by Index and Size.
        /// </summary>
        public RequestClass<MergedLeaderBoardItemModel> GetAllPointsOnMultipleDatabase(int jaamBartarLID, int leagueBartarLID, int soccerChampionLID, int LeagueBartarMTNLID, VelroraGenericCallback<MergedLeaderBoardItemModel> callback, int Index, int Size, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("leaderBoard")
                .AddUrlPart("user")
                .AddUrlPart("getallpointsonmultipledatabase")
                .AddParam("jaamBartarLeaderBoardId", jaamBartarLID)
                .AddParam("leagueBartarLeaderBoardId", leagueBartarLID)
                .AddParam("soccerChampionLeaderBoardId", soccerChampionLID)
                .AddParam("LeagueBartarMTNLeaderBoardId", LeagueBartarMTNLID);
            requestBuilder.Method(Verb.GET).Page(Index, Size);
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        /// <summary>
        /// Returns the paged user points for one leaderboard.
        /// </summary>
        public RequestClass<LeaderBoardItemUserModel> GetLeaderBoardPoints(int leaderBoardId, VelroraGenericCallback<LeaderBoardItemUserModel> callback, int Index, int Size, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("leaderBoard")
                .AddUrlPart("user")
                .AddUrlPart("getallpoints")
                .AddParam("leaderBoardId", leaderBoardId);
            requestBuilder.Method(Verb.GET).Page(Index, Size);
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        /// <summary>
        /// Works like GetLeaderBoardPoints, but uses the club path and returns club entries.
        /// </summary>
        public RequestClass<LeaderBoardItemClubModel> GetLeaderBoardClubPoints(int leaderBoardId, VelroraGenericCallback<LeaderBoardItemClubModel> callback, int Index, int Size, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("leaderBoard")
                .AddUrlPart("club")
                .AddUrlPart("getallpoints")
                .AddParam("leaderBoardId", leaderBoardId);
            requestBuilder.Method(Verb.GET).Page(Index, Size);
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        /// <summary>
        /// Reads another user's stored data by id from storage/getcompetitor.
        /// </summary>
        public RequestClass<PlayerData> GetUserDataById(int userID, VelroraGenericCallback<PlayerData> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("storage")
                .AddUrlPart("getcompetitor")
                .Method(Verb.GET)
                .AddParam("CompetitorUserId", userID);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }


        /// <summary>
        /// Registers a user with the usual "@" routing, plus GameKey, Password and Nickname. Build
        /// gets no lambda, so the profile is not saved here; Login and Verify are the calls that
        /// save it.
        /// </summary>
        public RequestClass<UserModel> Register(string email, string password, string nickName, VelroraGenericCallback<UserModel> callback, bool autoFire = true, bool forceRetry = true)
        {
            UnityEngine.Debug.logger.Log(email + nickName);

            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("user")
                .AddUrlPart("register");
            //check for either phone or email
            if (email.Contains("@"))
            {
                requestBuilder.AddParam("Email", email);
            }
            else
            {
                requestBuilder.AddParam("Phone", email);
            }


            requestBuilder
                .AddParam("GameKey", GameID)
                .AddParam("Password", password)
                .AddParam("Nickname", nickName);
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }
        /// <summary>
        /// Requests an OTP through centralize/otprequest, which is a different endpoint from
        /// RequestOTPCode's otp/requestcode. The phone is sent as Phone.
        /// </summary>
        public RequestClass<string> OtpRequest(string phone, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            UnityEngine.Debug.logger.Log(phone);

            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("centralize")
                .AddUrlPart("otprequest")

                .AddParam("Phone", phone);
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }



        /// <summary>
        /// User Anonymous-login api call
        /// </summary>
        /// <param name="callback"></param>
        public RequestClass<UserModel> AnonymousLogin(string nickName, VelroraGenericCallback<UserModel> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Guest login keyed by SystemInfo.deviceUniqueIdentifier, so the same device sends the
            // same GuestDeviceId on every call. GameKey is taken from GameID, and the lambda
            // stores the returned profile and key.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
            .Method(Verb.POST)
            .AddUrlPart("user")
            .AddUrlPart("guestlogin")
            .AddParam("GuestDeviceId", UnityEngine.SystemInfo.deviceUniqueIdentifier)

            .AddParam("Nickname", nickName)

            .AddParam("GameKey", GameID);
            return requestBuilder.Build(autoFire, forceRetry, callback, res => UpdateProfileData(res));
        }

        /// <summary>
        /// User login api call
        /// </summary>
        /// <param name="email"></param>
        /// <param name="password"></param>
        /// <param name="callback"></param>
        public RequestClass<UserModel> Login(string email, string password, VelroraGenericCallback<UserModel> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Password login with "@" routing. The lambda persists the returned profile; a
            // returned SecretKey is what makes isAuthenticated true afterwards.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);

            requestBuilder.Method(Verb.POST).AddUrlPart("user").AddUrlPart("Login");

            //check for either phone or email
            if (email.Contains("@"))
            {
                requestBuilder.AddParam("Email", email);
            }
            else
            {
                requestBuilder.AddParam("Phone", email);
            }
            requestBuilder
                .AddParam("GameKey", GameID)
                .AddParam("Password", password);

            return requestBuilder.Build(autoFire, forceRetry, callback, res => UpdateProfileData(res));
        }

        /// <summary>
        /// Verifies a registration code for an email or a phone. Like Login, it persists the
        /// returned profile and key.
        /// </summary>
        public RequestClass<UserModel> Verify(string ActivitionCode, string EmailOrPhone, VelroraGenericCallback<UserModel> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);

            requestBuilder.Method(Verb.POST).AddUrlPart("user").AddUrlPart("Verify");

            //check for either phone or email
            if (EmailOrPhone.Contains("@"))
            {
                requestBuilder.AddParam("Email", EmailOrPhone);
            }
            else
            {
                requestBuilder.AddParam("Phone", EmailOrPhone);
            }


            requestBuilder
                .AddParam("GameKey", GameID)
                .AddParam("ActivitionCode", ActivitionCode);

            return requestBuilder.Build(autoFire, forceRetry, callback, res => UpdateProfileData(res));
        }



        /// <summary>
        /// save your data locally and post it to server asap, this function saves your
        /// cloud data locally then POSTs it to the server
        /// </summary>
        /// <param name="serializable"></param>
        /// <returns></returns>
        public RequestClass<string> SaveAndPostLocalDataWithRemote(object serializable, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Saving first matters for two reasons: PostLocalCloudModel refuses with code -1 when
            // no save exists, and it uploads the copy that was just stored.
            SaveAsLocalCloudModel(serializable);
            return PostLocalCloudModel(callback, autoFire, forceRetry);
        }

        /// <summary>
        /// reset password
        /// </summary>
        /// <param name="phoneOrEmail"></param>
        /// <param name="callback"></param>
        public RequestClass<string> ResetPassword(string phoneOrEmail, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Requests a password reset, routing the identifier by "@".
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST)
                .AddUrlPart("user")
                .AddUrlPart("resetpassword");
            //check for email or phone
            if (phoneOrEmail.Contains("@"))
            {
                requestBuilder.AddParam("Email", phoneOrEmail);
            }
            else
            {
                requestBuilder.AddParam("Phone", phoneOrEmail);
            }

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<PlayerData> FetchCloudModel(VelroraGenericCallback<PlayerData> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Downloads the server-side save as PlayerData. The explicit null means no lambda
            // runs, so nothing is written to the local cloud key.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("storage")
                .AddUrlPart("get")
                .Method(Verb.GET);
            return requestBuilder.Build(autoFire, forceRetry, callback, null);
        }

        public UserModel getLocalProfileData()
        {
            // Delegates to UserModel.GetCurrentUser, which decides what stored data is read.
            return UserModel.GetCurrentUser();
        }

        public RequestClass<UserModel> FetchProfileData(VelroraGenericCallback<UserModel> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Without a stored key, the callback immediately receives status false and code 401,
            // and null is returned without building a request. Otherwise the lambda saves the
            // fetched profile again.
            if (!isAuthenticated())
            {
                callback(false, null, "not authenticated", 401);
                return null;
            }

            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("user")
                .AddUrlPart("me")
                .Method(Verb.GET);
            return requestBuilder.Build(autoFire, forceRetry, callback, res => UpdateProfileData(res));
        }

        #region friends
        public RequestClass<System.Collections.Generic.List<FriendModel>> GetFriendList(int page, VelroraGenericCallback<System.Collections.Generic.List<FriendModel>> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Returns the friends list, using state 1 as a literal and paging by page alone.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("friend")
                .AddUrlPart("getall")
                .Method(Verb.GET);
            requestBuilder.AddParam("state", 1);
            requestBuilder.Page(page);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }



        public RequestClass<System.Collections.Generic.List<FriendModel>> GetSentRequest(int page, VelroraGenericCallback<System.Collections.Generic.List<FriendModel>> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Returns outgoing pending requests: state Pending with YouRequested true.
            // GetRecievedRequest sends the same query with YouRequested false.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("friend")
                .AddUrlPart("getall")
                .Method(Verb.GET);
            requestBuilder.AddParam("state", (int)FriendState.Pending).AddParam("YouRequested", true);
            requestBuilder.Page(page);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<System.Collections.Generic.List<FriendModel>> GetRecievedRequest(int page, VelroraGenericCallback<System.Collections.Generic.List<FriendModel>> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("friend")
                .AddUrlPart("getall")
                .Method(Verb.GET);
            requestBuilder.AddParam("state", (int)FriendState.Pending).AddParam("YouRequested", false);
            requestBuilder.Page(page);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<System.Collections.Generic.List<FriendModel>> GetBlockUsers(int page, VelroraGenericCallback<System.Collections.Generic.List<FriendModel>> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Blocked users are queried with state Blocked and no YouRequested flag.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("friend")
                .AddUrlPart("getall")
                .Method(Verb.GET);
            requestBuilder.AddParam("state", (int)FriendState.Blocked);
            requestBuilder.Page(page);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<System.Collections.Generic.List<FriendModel>> SearchUser(string query, int page, VelroraGenericCallback<System.Collections.Generic.List<FriendModel>> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Search sends only the query and the page, with no state filter, on the same
            // friend/getall path.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("friend")
                .AddUrlPart("getall")
                .Method(Verb.GET);
            requestBuilder.AddParam("search", query);
            requestBuilder.Page(page);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }



        public RequestClass<string> SendFriendRequest(string userName, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Friend requests identify the target by Username, while the ChangeState calls use the
            // numeric SubUserId.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("friend")
                .AddUrlPart("request")
                .Method(Verb.POST);
            requestBuilder.AddParam("Username", userName);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }


        public RequestClass<string> AnswerFriendRequest(int userId, bool accept, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            // AnswerFriendRequest, BlockUser and Unfriend all post to friend/ChangeState and
            // differ only in State. Accepting sends Accepted and declining sends Rejected.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("friend")
                .AddUrlPart("ChangeState")
                .Method(Verb.POST);
            requestBuilder.AddParam("SubUserId", userId)
                .AddParam("State", accept ? (int)FriendState.Accepted : (int)FriendState.Rejected);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<string> BlockUser(int userId, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("friend")
                .AddUrlPart("ChangeState")
                .Method(Verb.POST);
            requestBuilder.AddParam("SubUserId", userId)
                .AddParam("State", (int)FriendState.Blocked);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        /// <summary>
        /// Uses the given URL as-is instead of a VelroraServer base.
        /// </summary>
        public RequestClass<T> GetFile<T>(string url, VelroraGenericCallback<T> callback, bool autoFire = true, bool forceRetry = true)
        {

            RequestBuilder requestBuilder = new RequestBuilder(url);
            requestBuilder
                .Method(Verb.GET);
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<T> GetSettings<T>(System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> parameters, VelroraGenericCallback<T> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Each dictionary's pairs are tagged with that dictionary's position in the list. For
            // example, [{"a":1},{"b":2,"c":3}] calls AddParam("a",1,0), AddParam("b",2,1) and
            // AddParam("c",3,1). parameters must be non-null because Count is read directly.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("settings")
                .AddUrlPart("get")
                .Method(Verb.POST);

            for (int i = 0; i < parameters.Count; i++)
            {
                var parameter = parameters[i];
                foreach (string key in parameter.Keys)
                {
                    requestBuilder.AddParam(key, parameter[key], i);
                }
            }

            // The trailing true is the same Build argument that SendSeenReport sets to false.
            return requestBuilder.Build(autoFire, forceRetry, callback, null, true);
        }

        public RequestClass<string> Unfriend(int userId, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Unfriending sends Rejected, the same State a declined request receives.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .AddUrlPart("friend")
                .AddUrlPart("ChangeState")
                .Method(Verb.POST);
            requestBuilder.AddParam("SubUserId", userId)
                .AddParam("State", (int)FriendState.Rejected);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }
        #endregion

        #region sourcevalue
        public RequestClass<long> GetSourceValue(string key, VelroraGenericCallback<long> callback, bool autoFire = true, bool forceRetry = true)
        {
            // key becomes the last URL segment; for example, "coins" gives
            // source/getmyvalue/coins.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.GET);

            requestBuilder
                .AddUrlPart("source")
                .AddUrlPart("getmyvalue")
                .AddUrlPart(key);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<string> SourceIncrement(string key, long value, string log, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            // SourceIncrement and SourceReplace share source/setmyvalue/{key}. The parameter name,
            // ValueIncrement or ValueReplacement, tells the server which operation is meant, and
            // each call also sends a ChangeLog text.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST);
            requestBuilder
                .AddUrlPart("source")
                .AddUrlPart("setmyvalue")
                .AddUrlPart(key);
            requestBuilder.AddParam("ValueIncrement", value)
                .AddParam("ChangeLog", log);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<string> SourceReplace(string key, long value, string log, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                .Method(Verb.POST);

            requestBuilder
                .AddUrlPart("source")
                .AddUrlPart("setmyvalue")
                .AddUrlPart(key);

            requestBuilder.AddParam("ValueReplacement", value)
                .AddParam("ChangeLog", log);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }
        #endregion

        #region notification
        public void AddFCMReciever(EventHandler<Firebase.Messaging.MessageReceivedEventArgs> reciever)
        {
            // Adds the handler to Firebase's static MessageReceived event. Every call adds another
            // subscription, so registering the same handler twice makes it run twice.
            Firebase.Messaging.FirebaseMessaging.MessageReceived += reciever;
        }

        public RequestClass<NotificationModel> SendNotification<T>(int userId, FCMModel<T> fcm, VelroraGenericCallback<NotificationModel> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Sends an FCMModel to one user id; the whole model object is passed as FcmModel.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder.Method(Verb.POST);
            requestBuilder
                .AddUrlPart("pushnotification")
                .AddUrlPart("Send");

            requestBuilder.AddParam("ReciverUserId", userId);
            requestBuilder.AddParam("FcmModel", fcm);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }
        #endregion

        #region cafebazaar:
        public RequestClass<System.Collections.Generic.List<Good>> GetAllGood(VelroraGenericCallback<System.Collections.Generic.List<Good>> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Lists store goods from good/get.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder.Method(Verb.GET);
            requestBuilder
               .AddUrlPart("good")
               .AddUrlPart("get");


            return requestBuilder.Build(autoFire, forceRetry, callback);
        }
        /// <summary>
        /// Here autoFire comes before SKUToken in the parameter list, unlike the other methods, so
        /// positional callers must follow this order. SKUToken is sent only when it is non-empty.
        /// </summary>
        public RequestClass<GoodPurchaseResult> PurchaseGood(string GoodKey, VelroraGenericCallback<GoodPurchaseResult> callback, bool autoFire = true, String SKUToken = "", bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder.Method(Verb.POST);
            requestBuilder
               .AddUrlPart("good")
               .AddUrlPart("purchase");
            requestBuilder.AddParam("GoodKey", GoodKey);
            if (!string.IsNullOrEmpty(SKUToken))
                requestBuilder.AddParam("SKUToken", SKUToken);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        /// <summary>
        /// Each optional part is sent only when set: MyClubId -1 means omit it, and a null or empty
        /// parameters array is left out, as is an empty SKUToken. For example, BuyGood("k", cb)
        /// posts only GoodKey.
        /// </summary>
        public RequestClass<GoodBuyResult> BuyGood(string GoodKey, VelroraGenericCallback<GoodBuyResult> callback, IParameter[] parameters = null, String SKUToken = "", int MyClubId = -1, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder.Method(Verb.POST);
            requestBuilder
               .AddUrlPart("good")
               .AddUrlPart("buy");
            requestBuilder.AddParam("GoodKey", GoodKey);

            if (MyClubId != -1)
                requestBuilder.AddParam("MyClubId", MyClubId);

            if (!string.IsNullOrEmpty(SKUToken))
                requestBuilder.AddParam("SKUToken", SKUToken);

            if (parameters != null && parameters.Length > 0)
                requestBuilder.AddParam("StorageParameters", parameters);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        //log for inapp only
        public RequestClass<string> SendInAppLog(string D_userId, string D_itemId, int D_price, int D_currency, string D_orderId, string D_purchaseToken, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Posts a purchase log. Argument names map to parameter names with "Id" changed to
            // "ID" for the user and item fields.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder.Method(Verb.POST);
            requestBuilder
               .AddUrlPart("cafebazar")
               .AddUrlPart("createlog");

            requestBuilder
                .AddParam("D_userID", D_userId)
                .AddParam("D_itemID", D_itemId)
                .AddParam("D_price", D_price)
                .AddParam("D_currency", D_currency)
                .AddParam("D_orderId", D_orderId)
                .AddParam("D_purchaseToken", D_purchaseToken);
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        #endregion



        /// <summary>
        /// RECOVER more than it seems
        /// </summary>
        /// <param name="token"></param>
        /// <param name="callback"></param>
        public void RecoverGuest(string token, VelroraGenericCallback<UserModel> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Trims the token, stores it as the secret key, then fetches the profile. The order is
            // required because FetchProfileData checks isAuthenticated first and would return 401
            // without a stored key.
            UpdateUserToken(token.Trim());
            FetchProfileData(callback);
        }
        /// <summary>
        /// RECOVER more than it seems
        /// </summary>
        /// <param name="callback"></param>
        public RequestClass<string> RecoverAnonymous(VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Recovers a guest by device identifier and GameKey. The response is a string, and
            // nothing is stored locally.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder
                 .Method(Verb.POST)
                .AddUrlPart("user")
                .AddUrlPart("recoverguest")
                .AddParam("GuestDeviceId", UnityEngine.SystemInfo.deviceUniqueIdentifier)
                .AddParam("GameKey", GameID);
            return requestBuilder.Build(autoFire, forceRetry, callback);
        }
        public RequestClass<string> SetMyInviteCode(string inviteCode, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            // Posts the invite code under the parameter inviteCode.
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);

            requestBuilder.Method(Verb.POST).AddUrlPart("campaign").AddUrlPart("setmyinvitecode"); ;
            requestBuilder.AddParam("inviteCode", inviteCode);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<string> Getinvitedusercount(VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);

            // Uses POST with no parameters.
            requestBuilder.Method(Verb.POST).AddUrlPart("campaign").AddUrlPart("getinvitedusercount");

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        /// <summary>
        /// Sends eventId as the literal text "null" when it is null or empty. The names are joined
        /// with commas: ("a","b") gives "a,b", and no names gives an empty string.
        /// </summary>
        public RequestClass<ParameterResponseClass[]> GetParameters(VelroraGenericCallback<ParameterResponseClass[]> callback, String eventId = null, bool autoFire = true, bool forceRetry = true, params string[] parameters)
        {

            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder.Method(Verb.GET);

            requestBuilder.AddUrlPart("storage").AddUrlPart("getparameters")
                .AddParam("eventId", string.IsNullOrEmpty(eventId) ? "null" : eventId)
                .AddParam("parameters", string.Join(",", parameters));

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<ParameterResponseClass[]> PostParameters(VelroraGenericCallback<ParameterResponseClass[]> callback, IParameter[] parameters, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);
            requestBuilder.Method(Verb.POST);

            // The whole IParameter array is sent under the name "request".
            requestBuilder.AddUrlPart("storage").AddUrlPart("setparameters")
                .AddParam("request", parameters);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        /// <summary>
        /// eventId defaults to the text "null", which matches what GetParameters sends for a
        /// missing event. The names are joined in the same way as in GetParameters.
        /// </summary>
        public RequestClass<ParameterResponseClass[]> GetUserParameterById(int userID, VelroraGenericCallback<ParameterResponseClass[]> callback, String eventId = "null", bool autoFire = true, bool forceRetry = true, params string[] parameters)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);

            requestBuilder.AddUrlPart("storage")
                .AddUrlPart("getparametersbyuserid")
                .Method(Verb.GET)
                .AddParam("userId", userID)
                .AddParam("eventId", string.IsNullOrEmpty(eventId) ? "null" : eventId)
                .AddParam("parameters", string.Join(",", parameters));

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        /// <summary>
        /// Uses a fixed absolute URL rather than a VelroraServer base.
        /// </summary>
        public RequestClass<ServerDateTime> GetTimeByLocalServer(VelroraGenericCallback<ServerDateTime> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder("http://core.example/api/infrastructure/currentdate");


            requestBuilder.Method(Verb.GET);


            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<DetectOperatorModel> Detectoperator(string phone, VelroraGenericCallback<DetectOperatorModel> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);

            // The phone is placed in the URL path rather than sent as a parameter.
            requestBuilder.Method(Verb.GET).AddUrlPart("infrastructure").AddUrlPart("detectoperator").AddUrlPart(phone);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<EventResponseClass> GetEvent(int eventId, VelroraGenericCallback<EventResponseClass> callback, bool isForce, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);

            // The event id is a path segment, and force is sent as a bool parameter.
            requestBuilder.Method(Verb.GET)
                .AddUrlPart("event")
                .AddUrlPart("get")
                .AddUrlPart(eventId.ToString())
                .AddParam("force", isForce);


            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<System.Collections.Generic.List<EventResponseBase>> GetAllEvent(int pageIndex, int pageSize, VelroraGenericCallback<System.Collections.Generic.List<EventResponseBase>> callback, bool isForce, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);

            // Paging here uses explicit pageindex and pagesize strings instead of Page.
            requestBuilder.Method(Verb.GET)
                .AddUrlPart("event")
                .AddUrlPart("get")
                .AddParam("pageindex", pageIndex.ToString())
                .AddParam("pagesize", pageSize.ToString())
                .AddParam("force", isForce);


            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<GoodPurchaseResult> JoinToEvent(int clubId, VelroraGenericCallback<GoodPurchaseResult> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);

            // Joining an event takes the club id as MyClubId and returns a GoodPurchaseResult.
            requestBuilder.Method(Verb.POST)
                .AddUrlPart("event")
                .AddUrlPart("join")
                .AddParam("MyClubId", clubId);

            return requestBuilder.Build(autoFire, forceRetry, callback);
        }

        public RequestClass<string> MatchTakePart(int id, VelroraGenericCallback<string> callback, bool autoFire = true, bool forceRetry = true)
        {
            RequestBuilder requestBuilder = new RequestBuilder(VelroraServer.Core);

            // Posts the match id as "id" to match/takepart.
            requestBuilder.Method(Verb.POST)
                .AddUrlPart("match")
                .AddUrlPart("takepart")
                .AddParam("id", id);

            return requestBuilder.Build(autoFire, forceRetry, callback);

        }














        #endregion
        #endregion
    }
}
