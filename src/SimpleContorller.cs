/*
 * Runs the main menu scene's UI. It shows and hides menu panels through NGUI tweens, turns
 * online-only buttons on or off depending on whether the player is online and has finished the
 * tutorial, checks once a second for an hourly gift, treats the Escape key as a back button, and
 * chains the text-only tutorial steps. Awake attaches a fixed list of Show/Hide helpers to each
 * private menu event, and the public click handlers raise those events. Awake then calls Init,
 * which restores the last panel and starts tutorial and news handling. Start then either shows the
 * connect prompt or enables online features and begins the per-second check. Methods share
 * LastPanelActivator and creditStat, and the static flags afterTutorialDone and textTutorialDone
 * are common to every instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using DG.Tweening;
using TordeLix;

/// <summary>
/// Signature of the parameterless menu events below. Each event is a multicast chain, and its
/// handlers run in the order Awake subscribed them.
/// </summary>
public delegate void MenuEventHandler();
/// <summary>
/// Menu controller reached through the static Instance property. Almost all public fields are scene
/// references assigned in the Inspector and are used without null checks unless a method says
/// otherwise.
/// </summary>
public class SimpleContorller : MonoBehaviour
{
    #region FIELDS
    /// <summary>
    /// When true, ShowPredictionPanel treats a failed prediction authentication as a success and
    /// copies this flag into PredictionManager.offlineModeTest.
    /// </summary>
    public bool PredictionTestMode;
    /// <summary>
    /// Tutorial code switches this collider on and off (OpenOnlineFeatures, CloseOnlineFeatures,
    /// DeactiveTutorialButtonsAndLabel). Init also enables its TweenColor while an online player's
    /// tutorial is unfinished.
    /// </summary>
    public BoxCollider OneCollider;
    /// <summary>
    /// Disabled by CheckGift when the timer is not ready or the player is offline, and by
    /// ShowConnect and DisableLeaderBorad. Only EnableLeaderBorad turns it back on, and only after
    /// the tutorial.
    /// </summary>
    public BoxCollider SpacialEventCollider;
    public BoxCollider TorCollider;
    /// <summary>
    /// Played by ShowMainMenu. showTexesTutorial also stores it as LastPanelActivator before
    /// entering the post-tutorial match.
    /// </summary>
    public UIPlayTween HomePanelActivator;
    public List<UIPlayTween> SpecialEventActivators;
    public UIPlayTween TournamanetPanelActivator;
    public UIPlayTween MatchMakingActivator;
    /// <summary>
    /// Each In/Out pair drives one side element of the menu. The helpers send "OnClick" to these
    /// tweens instead of calling Play. SendMessage reaches every component on the tween's
    /// GameObject, so anything else on that object that reacts to a click also runs.
    /// </summary>
    public UIPlayTween SettingIn, SettingOut;
    public UIPlayTween ProfileIn, ProfileOut;
    public UIPlayTween ClubIn, ClubOut;
    public UIPlayTween loginIn, loginOut;
    public UIPlayTween MoneyIn, MoneyOut;
    public UIPlayTween MedalIn, MedalOut;
    public UIPlayTween VideoAdsIn, VideoAdsOut;
    public UIPlayTween ConnectIn, ConnectOut;
    public UIPlayTween LeaderboardIn, LeaderboardOut;
    public UIPlayTween NewsIn, NewsOut;
    /// <summary>
    /// Shown by showGift once an hour has passed since LastTimeChecked; until then GiftCounter and
    /// GiftCounterLable show the minutes left.
    /// </summary>
    public UITweener GiftObject;
    public GameObject GiftFlayerObject;
    public UITweener GiftCounter;
    public UILabel GiftCounterLable;
    public GameObject BankMoneyButton, BankMedalButton;
    public GameObject VideoAdsButton;
    /// <summary>
    /// Made active by EnableBlocker for 0.3 s. EnableBlocker skips it when it is unassigned, but
    /// DisableBlocker and DisableBlocker2 use it without a check.
    /// </summary>
    public GameObject RaycastBlocker;
    public EventController eventController;
    public UIPlayTween FriendMatchPanel;
    public FriendMatchHandler FriendTab;
    public UIPlayTween CreditForward;
    public UIPlayTween CreditBackward;
    public GameObject SocialButtonParent;
    /// <summary>
    /// Update turns this component off and back on at the end of the frame while a friend request
    /// is flagged.
    /// </summary>
    public RequestPanel FirebaseListener;
    /// <summary>
    /// Cache for the Instance property; filled on first access.
    /// </summary>
    static SimpleContorller instance;
    public MatchMakingController MatchMaking;
    public BoxCollider connectButton;
    /// <summary>
    /// Null entries are skipped when enabling or disabling these colliders and HUD objects.
    /// </summary>
    public BoxCollider[] OnlineButtons;
    public GameObject[] OnlineButtonsHUD;
    /// <summary>
    /// Unlike OnlineButtons, every entry here and in OnlineLables is used without a null check, so
    /// all must be assigned.
    /// </summary>
    public UISprite[] OnlineSprites;
    public BoxCollider LeaderBoardButton;
    /// <summary>
    /// When online features are activated, the last label gets a dark blue tint (0.078, 0.337,
    /// 0.533) and every other label turns white. When they are deactivated, all of them turn gray.
    /// </summary>
    public UILabel[] OnlineLables;
    /// <summary>
    /// Greyed out and disabled while an online player has not finished the tutorial; null entries
    /// are skipped.
    /// </summary>
    public List<BoxCollider> TutorialButtons;
    public UILabel[] TutorialLabels;
    public UISprite[] TutorialSprite;
    public UIPanel TutorialPanel;
    /// <summary>
    /// Static, so it is shared by all instances and outlives this object. When true, Init skips
    /// restoring the last panel and showTexesTutorial enters a one-by-one match if Photon is ready.
    /// HideMatchMaking sets it back to false.
    /// </summary>
    public static bool afterTutorialDone = false;
    /// <summary>
    /// Set true when showTexesTutorial starts the text tutorial chain or when the hourly gift text
    /// completes. While it is false, OpenOnlineFeatures enables OneCollider.
    /// </summary>
    public static bool textTutorialDone = false;
    /// <summary>
    /// The panel tween that is reversed when the club or matchmaking opens and replayed when
    /// matchmaking closes. It is null until SetLastPanel or showTexesTutorial sets it.
    /// HideLastPanel checks for null; ShowLastPanel does not.
    /// </summary>
    UIPlayTween LastPanelActivator;
    public UIPlayTween PanelsActivator;
    public GameObject ClubPanel, TeamsPanel, CoachesPanel, ForamtionsPanel;
    public UI2DSprite TorvevanAvatarSprite;
    public UISprite AvatarSprite;
    public GameObject LoginButton;
    public UIButton SubscriptionButton;
    public GameObject FriendButton;
    public GameObject SpecialOfferButton;
    public GameObject MatchSelectionPanel;
    public GameObject FriendActionButton;
    public GameObject PreductionActionButton;
    /// <summary>
    /// Entries 0 and 1 belong to the one-by-one panel and entries 2 and 3 to the event panel, so
    /// the array needs at least four tweens.
    /// </summary>
    public UIPlayTween[] onebyonePlaytween;
    public UIPlayTween TeamUITwennForTutorial;
    public TeamUpgradeController teamUpgradeController;
    public GameObject LeaderboardPanel;
    public UILabel newsCountLabel;
    public TweenAlpha ShadowTweener;
    public BoxCollider Funds;
    #region OnlineButtons
    /// <summary>
    /// Panels that the Escape handler in Update checks, in priority order. Update overwrites
    /// loginAndRegisterPagePanel with a name lookup on each unclaimed Escape press.
    /// </summary>
    public GameObject specialEventPromptPanel;
    public GameObject homeFormationSelectionPanel;
    public GameObject profilePanel;
    public GameObject loginAndRegisterPagePanel;
    public GameObject leagueBartarBackPanel;
    public GameObject friendPanel;
    public GameObject matchPanel;
    #endregion
    #region MenuEvents
    /// <summary>
    /// Private events raised with Invoke() and no null check. Awake subscribes every one of them
    /// before Init can raise any.
    /// </summary>
    event MenuEventHandler OnHomePage;
    event MenuEventHandler OnHideMatchmakingPage;
    event MenuEventHandler OnMatchMakePage;
    event MenuEventHandler OnNewsPage;
    event MenuEventHandler OnSettingPage;
    event MenuEventHandler OnProfilePage;
    event MenuEventHandler OnClubPage;
    event MenuEventHandler OnMedalPage;
    event MenuEventHandler OnMoneyPage;
    event MenuEventHandler OnLeaderboardPage;
    event MenuEventHandler OnloginPage;
    #endregion
    #endregion
    #region PROPERTIES
    /// <summary>
    /// Lazily finds the scene's controller and caches it. Unity's overloaded == also treats a
    /// destroyed instance as null, so a later access searches the scene again. It returns null when
    /// the scene has no SimpleContorller.
    /// </summary>
    public static SimpleContorller Instance
    {
        get
        {
            if (instance == null)
                instance = GameObject.FindObjectOfType<SimpleContorller>();

            return instance;
        }
    }
    #endregion
    #region FUNCTIONALITY

    /// <summary>
    /// Prepares menu state before Start. Offline players get both tutorial flags forced true
    /// locally, so none of the tutorial gating below applies to them.
    /// </summary>
    private void Awake()
    {
        if (!PublicManager.Instance.IsOnlineUser)
        {
            PublicManager.Instance.Parameters2.isTutorialDone.LocalValue = true;
            PublicManager.Instance.Parameters2.isTextTutorialDone.LocalValue = true;
        }
		// Hides the login UI before the menu sets itself up.
		LoginAgentController.Instance.HideLogin();
        #region OnHomePage
        // Home layout: every side element is shown and the background shadow is removed.
        // OnHideMatchmakingPage below builds the same set but leaves the shadow as it is.
        this.OnHomePage += this.ShowClub;
        this.OnHomePage += this.ShowProfile;
        this.OnHomePage += this.ShowSetting;
        this.OnHomePage += this.ShowMoney;
        this.OnHomePage += this.ShowMedal;
        this.OnHomePage += this.ShowLeaderboard;
        this.OnHomePage += this.ShowNewsPanel;
        this.OnHomePage += this.HideBackgroundShadow;
        this.OnHomePage += this.ShowVideoAd;
        #endregion
        #region OnHideMatchmakingPage
        this.OnHideMatchmakingPage += this.ShowClub;
        this.OnHideMatchmakingPage += this.ShowProfile;
        this.OnHideMatchmakingPage += this.ShowSetting;
        this.OnHideMatchmakingPage += this.ShowMoney;
        this.OnHideMatchmakingPage += this.ShowMedal;
        this.OnHideMatchmakingPage += this.ShowLeaderboard;
        this.OnHideMatchmakingPage += this.ShowNewsPanel;
        this.OnHideMatchmakingPage += this.ShowVideoAd;
        #endregion
        #region OnMatchMakePage
        // Matchmaking layout: every side element slides out so the matchmaking panel stands alone.
        this.OnMatchMakePage += this.HideClub;
        this.OnMatchMakePage += this.HideProfile;
        this.OnMatchMakePage += this.HideSetting;
        this.OnMatchMakePage += this.HideMoney;
        this.OnMatchMakePage += this.HideMedal;
        this.OnMatchMakePage += this.HideLeaderboard;
        this.OnMatchMakePage += this.HideNewsPanel;
        this.OnMatchMakePage += this.HideVideoAd;
        #endregion
        #region OnNewsPage
        // Hides the news button, fetches news if it is not loaded yet, and blocks input for 0.3 s.
        this.OnNewsPage += this.HideNewsPanel;
        this.OnNewsPage += this.GetNewsData;
        this.OnNewsPage += this.EnableBlocker;
        #endregion
        #region OnSettingPage
        // Raised by most click handlers (leaderboard, video ads, prediction, medal, money,
        // profile, setting, login). It hides every side element including settings, then blocks
        // input and shows the shadow.
        this.OnSettingPage += this.HideClub;
        this.OnSettingPage += this.HideProfile;
        this.OnSettingPage += this.HideMoney;
        this.OnSettingPage += this.HideMedal;
        this.OnSettingPage += this.HideLeaderboard;
        this.OnSettingPage += this.HideNewsPanel;
        this.OnSettingPage += this.HideSetting;
        this.OnSettingPage += this.HideVideoAd;
        this.OnSettingPage += this.EnableBlocker;
        this.OnSettingPage += this.ShowBackgroundShadow;
        #endregion
        #region OnProfilePage
        // Hides the other side elements and replays the profile-in tween, so the profile stays
        // visible.
        this.OnProfilePage += this.HideClub;
        this.OnProfilePage += this.HideSetting;
        this.OnProfilePage += this.HideMoney;
        this.OnProfilePage += this.HideMedal;
        this.OnProfilePage += this.HideLeaderboard;
        this.OnProfilePage += this.HideNewsPanel;
        this.OnProfilePage += this.ShowProfile;
        this.OnProfilePage += this.HideVideoAd;
        #endregion
        #region OnClubPage
        // Shows the profile, setting, money, medal, news and video-ad elements and hides the club
        // element itself. The leaderboard is left untouched.
        this.OnClubPage += this.ShowProfile;
        this.OnClubPage += this.ShowSetting;
        this.OnClubPage += this.ShowMoney;
        this.OnClubPage += this.ShowMedal;
        this.OnClubPage += this.ShowNewsPanel;
        this.OnClubPage += this.HideClub;
        this.OnClubPage += this.ShowVideoAd;
        #endregion
        #region OnMedalPage
        // Keeps money and medal visible and hides the rest. OnMoneyPage below builds the same
        // final state with the two Show calls in the other order.
        this.OnMedalPage += this.HideProfile;
        this.OnMedalPage += this.HideSetting;
        this.OnMedalPage += this.ShowMoney;
        this.OnMedalPage += this.HideClub;
        this.OnMedalPage += this.HideLeaderboard;
        this.OnMedalPage += this.HideNewsPanel;
        this.OnMedalPage += this.ShowMedal;
        this.OnMedalPage += this.HideVideoAd;
        #endregion
        #region OnMoneyPage
        this.OnMoneyPage += this.HideProfile;
        this.OnMoneyPage += this.HideSetting;
        this.OnMoneyPage += this.ShowMedal;
        this.OnMoneyPage += this.HideClub;
        this.OnMoneyPage += this.HideLeaderboard;
        this.OnMoneyPage += this.HideNewsPanel;
        this.OnMoneyPage += this.ShowMoney;
        this.OnMoneyPage += this.HideVideoAd;
        #endregion
        #region OnLeaderboard
        // Keeps the leaderboard and news visible and hides the other elements.
        this.OnLeaderboardPage += this.HideProfile;
        this.OnLeaderboardPage += this.HideSetting;
        this.OnLeaderboardPage += this.HideMedal;
        this.OnLeaderboardPage += this.HideClub;
        this.OnLeaderboardPage += this.HideMoney;
        this.OnLeaderboardPage += this.ShowLeaderboard;
        this.OnLeaderboardPage += this.ShowNewsPanel;
        this.OnLeaderboardPage += this.HideVideoAd;
        #endregion
        #region OnloginPage
        // Hides every side element, the same set as the matchmaking layout.
        this.OnloginPage += this.HideProfile;
        this.OnloginPage += this.HideSetting;
        this.OnloginPage += this.HideMedal;
        this.OnloginPage += this.HideClub;
        this.OnloginPage += this.HideMoney;
        this.OnloginPage += this.HideLeaderboard;
        this.OnloginPage += this.HideNewsPanel;
        this.OnloginPage += this.HideVideoAd;
        #endregion
        // Only online players have their event rows drawn.
        if (PublicManager.Instance.IsOnlineUser)
        {
            eventController.DrawEvents();
        }
        HideLeaderboard();
        // Init must run after every chain above is wired, because its news branch can reach
        // HideNewsButton, which raises OnNewsPage.
        Init();
        LoaingPanel.Instance.HideLoading();
    }

    /// <summary>
    /// Starts a news download only if none is loaded yet. The response goes to
    /// NewsController.NewsServerRespond. This method does not hide the loading panel it shows.
    /// </summary>
    private void GetNewsData()
    {
        if (NewsController.isNewsLoaded==false)
        {
            NewsController.isTrying = true;
            LoaingPanel.Instance.ShowLoading();
            VelroraKit.Instance.GetFile<string>(Market.mymarket.newsFetchURL, NewsController.NewsServerRespond);
        }
    }

    /// <summary>
    /// creditStat starts false, so the first call plays CreditForward. Show and hide use separate
    /// tweens, and each one is played forward.
    /// </summary>
    public void ToggleCredit()
    {
        if (creditStat)
            HideCredit();
        else
            ShowCredit();
    }

    bool creditStat;
    public void ShowCredit()
    {
        creditStat = true;
        CreditForward.Play(true);
    }
    public void HideCredit()
    {
        creditStat = false;
        CreditBackward.Play(true);
    }

    /// <summary>
    /// Runs after Awake and the first OnEnable. Offline players see the connect prompt. Online
    /// players get online features only once the tutorial is done, but the per-second gift check
    /// starts for them either way.
    /// </summary>
    void Start()
    {
        HideGift();
        if (!PublicManager.Instance.IsOnlineUser)
        {
            ShowConnect();
        }
        else
        {
            if (PublicManager.Instance.Parameters2.isTutorialDone.LocalValue)
            {
                EnableOnlineFeatures();
            }
            StartCoroutine(PerMinuteCheck());
        }
        RefreshAvatar();
    }
    /// <summary>
    /// Runs on every activation. It refreshes ads data and the login button and, for offline
    /// players, disables the online buttons again.
    /// </summary>
    public void OnEnable()
    {
        CheckVersion.Instance.CheckAdsData();
        Market.mymarket.SimpleContorller_OnEnable();
        SetLoginButton();

        if (!PublicManager.Instance.IsOnlineUser)
            DeactiveMenuOnlineButtons();
    }
    /// <summary>
    /// Hides the subscription button first so the market hook that follows can decide whether it
    /// shows. The login button is shown only to guests.
    /// </summary>
    public void SetLoginButton()
    {
        SubscriptionButton.gameObject.SetActive(false);
        LoginButton.SetActive(LoginAgentController.Instance.IsGuest);
        Market.mymarket.SimpleContorller_SetLoginButton();
    }
    /// <summary>
    /// Signed-in players get every UIPlayTween on FriendActionButton played forward. Guests get a
    /// sign-up dialog, and OK opens the register panel.
    /// </summary>
    public void ShowFriendsPanel()
    {
        if (!LoginAgentController.Instance.IsGuest)
        {
            EnableBlocker();
            foreach (UIPlayTween item in FriendActionButton.GetComponents<UIPlayTween>())
            {
                item.Play(true);
            }
        }
        else
        {
            DialogBoxUI.Show(Localization.Get("FriNoSignUp"), DialogBoxButton.OkCancel, (stat) =>
            {
                if (stat)
                {
                    LoginAgentController.Instance.ShowRegisterInMenu(true);
                }
            });
        }
    }
    /// <summary>
    /// Reverses only the first UIPlayTween on FriendActionButton.
    /// </summary>
    public void HideFriendsPanel()
    {
        FriendActionButton.GetComponents<UIPlayTween>()[0].Play(false);
    }
    /// <summary>
    /// Before the tutorial is done, the one-by-one button loads the "Tutorial" scene instead of
    /// opening the panel.
    /// </summary>
    public void OnByOneAction()
    {
        if (PublicManager.Instance.Parameters2.isTutorialDone.LocalValue)
        {
            onebyonePlaytween[0].Play(true);
            onebyonePlaytween[1].Play(true);
        }
        else
        {
            LoaingPanel.Instance.ShowLoading();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Tutorial");
        }
    }
    /// <summary>
    /// Same gating as OnByOneAction, using tweens 2 and 3 instead.
    /// </summary>
    public void EventPanelAction()
    {
        if (PublicManager.Instance.Parameters2.isTutorialDone.LocalValue)
        {
            onebyonePlaytween[2].Play(true);
            onebyonePlaytween[3].Play(true);
        }
        else
        {
            LoaingPanel.Instance.ShowLoading();
            UnityEngine.SceneManagement.SceneManager.LoadScene("Tutorial");
        }
    }
    public void RefreshAvatar()
    {
        // The Torvevan market uses a UI2DSprite loaded from Resources/Flags, other markets use an
        // atlas sprite; both take their name from AvatarList by AvatarId.
        if (Market.mymarket is TorvevanMarket)
        {
            AvatarSprite.gameObject.SetActive(false);
            TorvevanAvatarSprite.gameObject.SetActive(true);
            // AvatarId must be a valid index into AvatarList.AvatarName. Resources.Load returns
            // null when no sprite has that name, which leaves the sprite empty.
            TorvevanAvatarSprite.sprite2D = Resources.Load<Sprite>("Flags/" + AvatarList.AvatarName[PublicManager.Instance.Parameters2.AvatarId.LocalValue]);
        }
        else
        {
            TorvevanAvatarSprite.gameObject.SetActive(false);
            AvatarSprite.gameObject.SetActive(true);
            AvatarSprite.spriteName = AvatarList.AvatarName[PublicManager.Instance.Parameters2.AvatarId.LocalValue];
        }
    }

    /// <summary>
    /// Runs through a coroutine so the click happens one frame later.
    /// </summary>
    public void ShowBank(EconomyType item)
    {
        StartCoroutine(showBankWithDelay(item));
    }
    IEnumerator showBankWithDelay(EconomyType item)
    {
        // Yielding a value that is not a yield instruction waits one frame, so the medal bank
        // button is clicked on the next frame.
        yield return false;
        BankMedalButton.SendMessage("OnClick");
    }
    /// <summary>
    /// Disables the leaderboard collider and the special event collider, and shows the leaderboard
    /// button as disabled.
    /// </summary>
    void DisableLeaderBorad()
    {
        LeaderBoardButton.enabled = false;
        LeaderBoardButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        SpacialEventCollider.enabled = false;
    }
    /// <summary>
    /// Does nothing until the tutorial is done; EnableOnlineFeatures calls it.
    /// </summary>
    void EnableLeaderBorad()
    {
        if (PublicManager.Instance.Parameters2.isTutorialDone.LocalValue)
        {
            LeaderBoardButton.enabled = true;
            LeaderBoardButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            SpacialEventCollider.enabled = true;
        }
    }

    /// <summary>
    /// Loops for as long as the coroutine lives, calling CheckGift and then waiting one second.
    /// Unity stops it when this object is disabled or destroyed.
    /// </summary>
    IEnumerator PerMinuteCheck()
    {
        while (true)
        {
            CheckGift();
            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// deltaTime is the number of seconds since the gift was last taken. A value of 3600 or more
    /// shows the gift. Otherwise the counter shows 60 minus whole elapsed minutes: for example 125
    /// s gives 125/60 = 2, so the label reads "58'", and 0 s reads "60'".
    /// </summary>
    public void CheckGift()
    {
        if (PublicManager.Instance.TimerIntialized&&PublicManager.Instance.IsOnlineUser)
        {
            if (PublicManager.Instance.Parameters2.isTutorialDone.LocalValue)
            {
                long deltaTime = PublicManager.Instance.NowTime - PublicManager.Instance.Parameters2.LastTimeChecked.LocalValue;
                if (deltaTime > 3599)
                {
                    showGift();
                }
                else
                {
                    GiftCounter.Play(true);
                    GiftCounterLable.text = (60 - deltaTime / 60).ToString() + '\'';
                }
                #region registerPrompt
                // Offers registration to a guest on the match selection panel once the level has
                // been loaded for more than 3 s and the login panel is closed.
                if (MatchSelectionPanel.gameObject.activeInHierarchy && Time.timeSinceLevelLoad > 3f && PublicManager.Instance.Parameters2.isTutorialDone.LocalValue && !LoginAgentController.Instance.LoginRegisterPanel.tweenTarget.gameObject.activeSelf && LoginAgentController.Instance.IsGuest)
                {
                    // Positive once NowTime has passed the scheduled NextTimePrompRegister. The
                    // prompt is shown only if PromptContorller is not already active.
                    long remainingMinutes = PublicManager.Instance.NowTime - PublicManager.Instance.setting.NextTimePrompRegister;
                    if (remainingMinutes > 0 && !PromptContorller.Instance.gameObject.activeSelf)
                    {
                        PromptContorller.Instance.ShowRegister();
                    }
                }
                #endregion
            }
        }
        else
        {
            // When the timer is not ready or the player is offline, the gift, its flyer and the
            // counter are all hidden and special events are locked.
            SpacialEventCollider.enabled = false;
            hideGiftAll();
        }
    }
    /// <summary>
    /// Handles Escape as a back button. The branches are tried in priority order and only the first
    /// match acts, so one press closes one layer: prompts and dialogs first, then the unfinished
    /// text tutorial, then open panels, then name lookups. It also restarts the friend request
    /// listener.
    /// </summary>
    public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // GameObject.Find returns only active objects, so a non-null result here means the
            // upgrade panel is showing and claims the press.
            GameObject teamUpgradePanel = GameObject.Find("TeamUpgradePanel");
            //first: cheking for stnd alone panels
            if (PromptContorller.Instance.Activator.isActiveAndEnabled)
                PromptContorller.Instance.Hide();
            else if (DialogBoxUI.isShown)
                DialogBoxUI.Instance.HidePanel();
            else if (TextOnlyTutorial.CurrenTextesTutorial.textTutorialGameObject != null && !TextOnlyTutorial.CurrenTextesTutorial.isCompleted)
                textTutorialCompleted();
            else if (specialEventPromptPanel.activeSelf)
                specialEventPromptPanel.transform.Find("backPlayTween").SendMessage("OnClick");
            else if (teamUpgradePanel)
            {
                if (teamUpgradePanel.activeSelf)
                    teamUpgradePanel.transform.Find("TeamUpgradeController").transform.Find("back").SendMessage("OnClick");
            }

            else if (eventController.MatchControllerPrefab.SpriteMatchPrefab.gameObject.activeSelf)
                eventController.MatchControllerPrefab.transform.Find("Back button").transform.GetComponentInChildren<UIButton>(true).SendMessage("OnClick");
            else if (homeFormationSelectionPanel.activeSelf)
                homeFormationSelectionPanel.transform.Find("Back button").transform.GetComponentInChildren<UIButton>().SendMessage("OnClick");
            else if (TeamsPanel.activeSelf)
                TeamsPanel.transform.Find("Back button").transform.GetComponentInChildren<UIButton>().SendMessage("OnClick");
            else if (CoachesPanel.activeSelf)
                CoachesPanel.transform.Find("Back button").transform.GetComponentInChildren<UIButton>().SendMessage("OnClick");
            else if (ClubPanel.activeSelf)
                ClubPanel.transform.Find("Back button").transform.GetComponentInChildren<UIButton>().SendMessage("OnClick");
            else if (profilePanel.activeSelf)
                profilePanel.transform.Find("Back button").transform.GetComponentInChildren<UIButton>().SendMessage("OnClick");
            else if (leagueBartarBackPanel.gameObject.activeInHierarchy)
                leagueBartarBackPanel.transform.GetComponentInChildren<UIPlayTween>().SendMessage("OnClick");
            else if (friendPanel.gameObject.activeInHierarchy)
                friendPanel.transform.Find("Back button").GetComponentInChildren<UIPlayTween>().SendMessage("OnClick");

            else
            {
                // These lookups use scene object names, so renaming any of these objects changes
                // which branch handles Escape.
                GameObject canvas = GameObject.Find("panels");
                GameObject bankPanel = GameObject.Find("Bank Panel");
                GameObject settingPanel = GameObject.Find("Setting panel");
                GameObject oneByoneMatchingPanel = GameObject.Find("One By One Panel");
                GameObject matchControllerPrefab = GameObject.Find("MatchControllerPrefab(Clone)");
                loginAndRegisterPagePanel = GameObject.Find("login register panel");
                if (bankPanel != null)
                {
                    if (bankPanel.activeSelf)
                        bankPanel.transform.Find("Panel/back").transform.GetComponentInChildren<UIPlayTween>().SendMessage("OnClick"); 
                }
                else if(settingPanel!=null)
                {
                    if (settingPanel.activeSelf)
                        settingPanel.transform.Find("Back button").transform.GetComponentInChildren<UIButton>().SendMessage("OnClick");
                }
                else if (!MatchMakingActivator.transform.parent.gameObject.activeSelf)
                {
                    if (oneByoneMatchingPanel != null)
                        oneByoneMatchingPanel.transform.Find("Back button").transform.GetComponentInChildren<UIButton>().SendMessage("OnClick");
                    else if (matchControllerPrefab != null)
                        matchControllerPrefab.transform.Find("Panel").transform.Find("Back button").transform.GetComponentInChildren<UIButton>().SendMessage("OnClick"); 
                    else if (loginAndRegisterPagePanel != null)
                        loginAndRegisterPagePanel.transform.Find("Back button").transform.GetComponentInChildren<UIButton>().SendMessage("OnClick");
                    else if (LeaderboardPanel.activeInHierarchy)
                        LeaderboardPanel.transform.Find("Back button").transform.GetComponentInChildren<UIButton>().SendMessage("OnClick");
                    else
                    {
                        // Collects every TweenAlpha under "panels" except those tagged "Flare", in
                        // hierarchy order. When more than two remain, the last one's back button
                        // is clicked. "Club Panel" keeps its back button at TopDown/top/Back
                        // button. With two or fewer, Escape asks to quit. A missing "panels"
                        // object throws here.
                        List<TweenAlpha> sideMenuTweenes = canvas.transform.GetComponentsInChildren<TweenAlpha>().ToList().ToList().FindAll(x => x.tag != "Flare");
                        if (sideMenuTweenes.Count > 2)
                        {
                            Transform btn = null;
                            switch (sideMenuTweenes[sideMenuTweenes.Count - 1].name)
                            {
                                case "Club Panel":
                                    btn = sideMenuTweenes[sideMenuTweenes.Count - 1].transform.Find("TopDown/top/Back button");
                                    break;

                                default:
                                    btn = sideMenuTweenes[sideMenuTweenes.Count - 1].transform.Find("Back button");
                                    break;
                            }

                            if (btn != null)
                            {
                                UIButton btnComp = btn.GetComponent<UIButton>();
                                btnComp.SendMessage("OnClick");
                            }
                        }
                        else
                        {
                            Quit();
                        }
                    }
                }
            }
        }
        // Runs each frame while the menu is active and showFriendRequest is set. The listener is
        // disabled now and re-enabled at the end of the frame, so its OnDisable and OnEnable run
        // again every frame the flag stays true.
        if (SceneActivator.instance.SoccerMenu  && PublicManager.Instance.showFriendRequest)
        {
            FirebaseListener.enabled = false;
            StartCoroutine(ShowFriendListener());
        }
    }
    IEnumerator ShowFriendListener()
    {
        yield return new WaitForEndOfFrame();
        FirebaseListener.enabled = true;
    }
    /// <summary>
    /// Marks the player online and starts the version check; the rest of going online continues
    /// from CheckVersion.
    /// </summary>
    public void GoOnline()
    {
        PublicManager.Instance.IsOnlineUser = true;
        LoaingPanel.Instance.ShowLoading();
        CheckVersion.Instance.StartCheckVersion();
    }
    /// <summary>
    /// Only while textTutorialDone is false: enables OneCollider but shows it in the disabled
    /// state, and disables TorCollider.
    /// </summary>
    void OpenOnlineFeatures()
    {
        if (textTutorialDone != true)
        {
            OneCollider.enabled = true;
            OneCollider.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            TorCollider.enabled = false;
        }
    }
    /// <summary>
    /// Disables OneCollider and TorCollider while giving OneCollider the normal visual state.
    /// </summary>
    void CloseOnlineFeatures()
    {
        OneCollider.enabled = false;
        OneCollider.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
        TorCollider.enabled = false;
    }
    /// <summary>
    /// Unlike HideGift, this also reverses the counter, so neither the gift nor the countdown is
    /// visible.
    /// </summary>
    void hideGiftAll()
    {
        GiftObject.Play(false);
        GiftFlayerObject.SetActive(false);
        GiftCounter.Play(false);
    }
    /// <summary>
    /// Shows the hourly gift once the tutorial is done. While text tutorials are still pending, it
    /// may first start the "HourlyGiftTextTutorial" step, unless that step is already the current
    /// one.
    /// </summary>
    void showGift()
    {
        #region HourlyGiftTutorialTest
        if (PublicManager.Instance.Parameters2.isTutorialDone.LocalValue)
        {
            if (afterTutorialDone == false && PublicManager.Instance.Parameters2.isTextTutorialDone.LocalValue == false)
                if (TextOnlyTutorial.CurrenTextesTutorial.textTutorialGameObject)
                    if (!string.IsNullOrEmpty(TextOnlyTutorial.CurrenTextesTutorial.name))
                        if (TextOnlyTutorial.CurrenTextesTutorial.name != "HourlyGiftTextTutorial")
                        {
                            // textesList.Find returns null when no entry has the given name, so
                            // this condition requires the list to hold both upgrade entries.
                            if (TextOnlyTutorial.instance.textes[1].isCompleted == true && (TextOnlyTutorial.CurrenTextesTutorial.name != "UpgradeTeamButtonTextTutorial" && TextOnlyTutorial.instance.textesList.Find(x => x.name == "UpgradeTeamButtonTextTutorial").isCompleted == true && TextOnlyTutorial.CurrenTextesTutorial.name != "UpgradeAimButtonTextTutorial" && TextOnlyTutorial.instance.textesList.Find(x => x.name == "UpgradeAimButtonTextTutorial").isCompleted == true)
                                || ((TextOnlyTutorial.CurrenTextesTutorial.name != "FundTutorialText" || TextOnlyTutorial.CurrenTextesTutorial.name != "MedalTutorialText" || TextOnlyTutorial.CurrenTextesTutorial.name != "UpgradeTeamButtonTextTutorial" || TextOnlyTutorial.CurrenTextesTutorial.name != "UpgradeAimButtonTextTutorial") && TextOnlyTutorial.CurrenTextesTutorial.isCompleted == true))
                            {
                                // Raises the tutorial's parent UIPanel to depth 101 so NGUI draws
                                // it above panels with a lower depth.
                                TextOnlyTutorial.instance.backgroundPanel.parent.GetComponent<UIPanel>().depth = 101;
                                StartCoroutine(TextOnlyTutorial.instance.startTextesTutorial("HourlyGiftTextTutorial"));
                            }
                        }

            // Makes the gift clickable and visible and hides the countdown.
            GiftObject.Play(true);
            GiftObject.GetComponent<BoxCollider>().enabled = true;
            GiftObject.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            GiftFlayerObject.SetActive(true);
            GiftCounter.Play(false);
        }
        #endregion
    }

    /// <summary>
    /// Buys the gift item from SubscriptionData[1]. The offline list carries LastTimeChecked
    /// unchanged and the online list sets it to NowTime. If the purchase applies the online value,
    /// CheckGift counts from now and the label restarts at "60'". On success the gift is hidden; on
    /// failure an error dialog is shown.
    /// </summary>
    public void BuyHourlyGift()
    {

        ParameterBuilder offlineParam = new ParameterBuilder();
        ParameterBuilder onlineParam = new ParameterBuilder();
        offlineParam.AddParam(
            PublicManager.Instance.Parameters2.LastTimeChecked
            );
        onlineParam.AddParam(
            PublicManager.Instance.Parameters2.LastTimeChecked.SetUpdateValue(PublicManager.Instance.NowTime)
            );
        PurchaseController.Instance.BuyItem(PublicManager.Instance.SubscriptionData[1].economy, -1, offlineParam.Parameter.ToArray(), onlineParam.Parameter.ToArray(), EconomyMessageBoxType.Silence, (getStatus) =>
        {
            if (getStatus)
            {
                HideGift();
            }
            else
            {
                DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.Ok);
            }
        });
    }

    /// <summary>
    /// Same purchase pattern for SubscriptionData[3], stamping LastTimeGetVideoSource with NowTime.
    /// Only a failure produces a visible result (an error dialog).
    /// </summary>
    void RewardVideoAds()
    {

        ParameterBuilder offlineParam = new ParameterBuilder();
        ParameterBuilder onlineParam = new ParameterBuilder();
        offlineParam.AddParam(
            PublicManager.Instance.Parameters2.LastTimeGetVideoSource
            );
        onlineParam.AddParam(
            PublicManager.Instance.Parameters2.LastTimeGetVideoSource.SetUpdateValue(PublicManager.Instance.NowTime)
            );
        PurchaseController.Instance.BuyItem(PublicManager.Instance.SubscriptionData[3].economy, -1, offlineParam.Parameter.ToArray(), onlineParam.Parameter.ToArray(), EconomyMessageBoxType.Silence, (getStatus) =>
        {
            if (!getStatus)
            {
                DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.Ok);
            }
        });
    }

    /// <summary>
    /// Disables the gift collider before hiding it so it cannot be clicked during the reverse
    /// tween, then shows the countdown again.
    /// </summary>
    public void HideGift()
    {
        GiftObject.GetComponent<BoxCollider>().enabled = false;
        GiftObject.Play(false);
        GiftFlayerObject.SetActive(false);
        GiftCounter.Play(true);
    }
    public void GetHourlyGift()
    {
        Market.mymarket.SimpleContorller_GetHourlyGift();
    }

    public void FetchCloudData()
    {
        PublicManager.Instance.Sub_GetCloudData();
    }

    /// <summary>
    /// Raises the matchmaking layout, which hides every side element, then plays the matchmaking
    /// sound.
    /// </summary>
    public void ShowMatchMake()
    {
        OnMatchMakePage.Invoke();
        AudioManager.instance.onMatchMakeSound();
    }

    /// <summary>
    /// VersionDataEventIndex must be a valid row index; ShowLeaderboard treats -1 as "no event".
    /// </summary>
    public void viewFanTeamWindowTouch()
    {
        eventController.eventRows[PublicManager.Instance.VersionDataEventIndex].eventTweenInActivator.Play(true);
        eventController.eventRows[PublicManager.Instance.VersionDataEventIndex].eventTweenOutActivator.Play(false);
    }
    /// <summary>
    /// Works only when news is loaded. It shows the news prompt and raises OnNewsPage, which hides
    /// the button and blocks input; the fetch inside OnNewsPage is skipped because news is already
    /// loaded.
    /// </summary>
    public void HideNewsButton()
    {
        if (NewsController.isNewsLoaded==true)
        {
            PromptContorller.Instance.ShowNews();
            OnNewsPage.Invoke();
        }
    }
    public void ShowNewsButton()
    {
        ShowNewsPanel();
    }

    /// <summary>
    /// Enables the TweenPosition on an ancestor of the chosen row and plays it in reverse, then
    /// shows the loading panel.
    /// </summary>
    public void viewFanTeamTouch(AvatarRow teamIndex)
    {
        TweenPosition temp = teamIndex.GetComponentInParent<TweenPosition>();
        temp.enabled = true;

        temp.Play(false);
        Debug.Log("teamIndex is " + teamIndex);
        LoaingPanel.Instance.ShowLoading();
    }

    /// <summary>
    /// Puts the menu in offline state: special events are locked, the connect prompt slides in,
    /// online buttons are greyed out and the leaderboard is hidden.
    /// </summary>
    public void ShowConnect()
    {
        SpacialEventCollider.enabled = false;
        ConnectIn.SendMessage("OnClick");
        connectButton.enabled = true;
        DeactiveMenuOnlineButtons();
        HideLeaderboard();
        LoaingPanel.Instance.HideLoading();

    }

    /// <summary>
    /// The reverse of ShowConnect: hides the connect prompt, disables its button, activates online
    /// buttons and unlocks the leaderboard, which EnableLeaderBorad still gates on the tutorial.
    /// </summary>
    void EnableOnlineFeatures()
    {
        ConnectOut.SendMessage("OnClick"); //Hide Connecting
        connectButton.enabled = false;
        LoaingPanel.Instance.HideLoading();
        ActiveMenuOnlineButtons();
        EnableLeaderBorad();
    }

    /// <summary>
    /// Enables and colors every online control, then lets the market adjust them.
    /// </summary>
    public void ActiveMenuOnlineButtons()
    {
        for (int i = 0; i < OnlineButtons.Length; i++)
        {
            if (OnlineButtons[i] != null)
            {
                OnlineButtons[i].enabled = true;
                OnlineButtons[i].GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            }
        }

        for (int i = 0; i < OnlineButtonsHUD.Length; i++)
        {
            if (OnlineButtonsHUD[i] != null)
            {
                OnlineButtonsHUD[i].SetActive(true);
            }
        }

        for (int i = 0; i < OnlineLables.Length; i++)
        {
            if(i==OnlineLables.Length-1)
                OnlineLables[i].color = new Color(0.078f, 0.337f, 0.533f);
            else
                OnlineLables[i].color = Color.white;
        }

        for (int i = 0; i < OnlineSprites.Length; i++)
        {
            OnlineSprites[i].color = Color.white;
        }
        Market.mymarket.SimpleContorller_ActiveMenuOnlineButtons();
    }

    /// <summary>
    /// Greys out and disables every online control. Unlike the activating method, it calls no
    /// market hook.
    /// </summary>
    public void DeactiveMenuOnlineButtons()
    {
        for (int i = 0; i < OnlineButtons.Length; i++)
        {
            if (OnlineButtons[i] != null)
            {
                OnlineButtons[i].enabled = false;
                OnlineButtons[i].GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            }
        }

        for (int i = 0; i < OnlineButtonsHUD.Length; i++)
        {
            if (OnlineButtonsHUD[i] != null)
            {
                OnlineButtonsHUD[i].SetActive(false);
            }
        }

        for (int i = 0; i < OnlineSprites.Length; i++)
        {
            OnlineSprites[i].color = Color.gray;
        }

        for (int i = 0; i < OnlineLables.Length; i++)
        {
            OnlineLables[i].color = Color.gray;
        }
    }

    /// <summary>
    /// Locks the menu during the online tutorial. Init passes false, so OneCollider stays usable
    /// while the tutorial buttons, labels and sprites are greyed out, TutorialPanel is disabled and
    /// the gift flyer is hidden.
    /// </summary>
    public void DeactiveTutorialButtonsAndLabel(bool deActiveALL = false)
    {
        if (deActiveALL)
        {
            OneCollider.enabled = false;
            OneCollider.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
        }
        for (int i = 0; i < TutorialButtons.Count; i++)
        {
            if (TutorialButtons[i] != null && TutorialButtons[i] != null)
            {
                TutorialButtons[i].enabled = false;
                TutorialButtons[i].GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
            }
        }

        for (int i = 0; i < TutorialLabels.Length; i++)
        {
            TutorialLabels[i].color = Color.gray;
        }

        for (int i = 0; i < TutorialSprite.Length; i++)
        {
            TutorialSprite[i].color = Color.gray;
        }
        TutorialPanel.enabled = false;

        GiftFlayerObject.SetActive(false);
    }


    /// <summary>
    /// Several handlers below share this body: they all raise OnSettingPage and so produce the same
    /// layout.
    /// </summary>
    public void LeaderboardClicked()
    {
        OnSettingPage.Invoke();
    }

    public void VideoAdsClicked()
    {
        OnSettingPage.Invoke();
    }

    public void PredictionClicked()
    {
        OnSettingPage.Invoke();
    }

    /// <summary>
    /// Restores the home layout.
    /// </summary>
    public void HomePage()
	{
        OnHomePage.Invoke();
    }

    public void ShowBackgroundShadow()
    {
        ShadowTweener.Play(true);
    }

    public void HideBackgroundShadow()
    {
        ShadowTweener.Play(false);
	}

	public void MedalClicked()
	{
        OnSettingPage.Invoke();
	}

	public void MoneyClicked()
	{
        OnSettingPage.Invoke();
	}
	
	public void ProfileClicked()
	{
        OnSettingPage.Invoke();
    }

	/// <summary>
	/// The blocker is enabled before the layout changes. The last panel is reversed after the club
	/// layout runs.
	/// </summary>
	public void ClubClicked()
	{
        EnableBlocker();
	    OnClubPage.Invoke();
        HideLastPanel();
    }

	public void SettingClicked()
	{
        OnSettingPage.Invoke();
    }
	public void loginClicked()
	{
        OnSettingPage.Invoke();
    }
    public void SubscriptionClicked()
    {
        PromptContorller.Instance.SubscriptionOk();
    }

    public void ShowLoginRegister()
    {
        LoginAgentController.Instance.ShowRegisterInMenu(true);
    }

    /// <summary>
    /// LastPanelActivator must be set before this is called.
    /// </summary>
    public void ShowLastPanel()
    {
        LastPanelActivator.Play(true);
    }
    public void ShowPanels()
    {
        PanelsActivator.Play(true);
    }

    /// <summary>
    /// Null-safe, because nothing may have set a last panel yet.
    /// </summary>
    public void HideLastPanel()
    {
        if (LastPanelActivator != null)
            LastPanelActivator.Play(false);
    }

    public void SetLastPanel(UIPlayTween last)
    {
        LastPanelActivator = last;
    }

    /// <summary>
    /// Called from Awake after the events are wired. It caps Photon resends at 7, applies the saved
    /// audio mutes, reopens the panel type used last (unless returning from the tutorial match),
    /// gates the online tutorial, starts text tutorials and handles news.
    /// </summary>
    void Init()
    {
        PhotonNetwork.MaxResendsBeforeDisconnect = 7;
        #region player setting
        AudioManager.instance.musicToggle(PublicManager.Instance.setting.MusicMute);
        AudioManager.instance.sfxToggle(PublicManager.Instance.setting.SFXMute);
        AudioManager.instance.announcerToggle(PublicManager.Instance.setting.AnnouncerMute);
        #endregion
        #region setScreenNextPlay
		
        if (afterTutorialDone == false)
        {
            switch (PublicManager.Instance.lastPanelType)
            {
                case PanelType.Home:
                    ShowMainMenu();
                    break;
                case PanelType.OneByOne:
                    OnByOneAction();
                    break;
                case PanelType.Event:
                    EventPanelAction();
                    break;
                case PanelType.specialEvent:
                    viewFanTeamWindowTouch();
                    break;
                default:
                    break;
            }
        }
        #endregion

        if (!PublicManager.Instance.Parameters2.isTutorialDone.LocalValue && PublicManager.Instance.IsOnlineUser)
        {

            #region SettingTutorial
            OneCollider.gameObject.GetComponent<TweenColor>().enabled = true;
            DeactiveTutorialButtonsAndLabel(false);
            #endregion
        }
        else
        {
            ActiveMenuOnlineButtons();
        }
        showTexesTutorial();
        #region newsParts
        NewsController.Instance.setCounterOfUIIcon(newsCountLabel);
        // && binds tighter than ||, so this condition passes either for an online,
        // tutorial-complete player whose news is neither loaded nor shown, or when one of the four
        // listed text steps is current and completed. The if/else below is the whole body.
        if (PublicManager.Instance.IsOnlineUser && NewsController.isNewsLoaded == false && NewsController.newsPanelShowed == false && PublicManager.Instance.Parameters2.isTutorialDone.LocalValue && afterTutorialDone == false
            || ((TextOnlyTutorial.CurrenTextesTutorial.name == "FundTutorialText" || TextOnlyTutorial.CurrenTextesTutorial.name == "MedalTutorialText" || TextOnlyTutorial.CurrenTextesTutorial.name == "UpgradeTeamButtonTextTutorial" || TextOnlyTutorial.CurrenTextesTutorial.name == "UpgradeAimButtonTextTutorial") && TextOnlyTutorial.CurrenTextesTutorial.isCompleted == true))
            if (NewsController.isNewsLoaded == true)
            {
                NewsController.newsPanelShowed = true;
                // The prompt is shown only if the server sent at least one news item.
                if (NewsController.Instance.newsListFromServer.Count > 0)
                {
                    NewsController.Instance.setCounterOfUIIcon(newsCountLabel);
                    PromptContorller.Instance.ShowNews();
                    HideNewsButton();
                }
            }
            else
            {
                GetNewsData();
            }
        #endregion
    }

    /// <summary>
    /// After the tutorial, and once Photon is ready, this enters a one-by-one match with the first
    /// match data and makes the home panel the last panel. It also starts the text tutorial chain
    /// when the tutorial is done and text tutorials are not.
    /// </summary>
    public void showTexesTutorial()
    {
        if (afterTutorialDone && PhotonNetwork.connectedAndReady)
        {
            PublicManager.Instance.matchData = PublicManager.Instance.OneMatcheData[0];
            PublicManager.Instance.matchType = MatchType.OneByOne;
            PublicManager.Instance.enterToMatch();
            LastPanelActivator = HomePanelActivator;
        }

        #region FundTutorialTest
        if (PublicManager.Instance.Parameters2.isTutorialDone.LocalValue && afterTutorialDone == false && PublicManager.Instance.Parameters2.isTextTutorialDone.LocalValue == false)
        {
            textTutorialDone = true;
            // Fills the list first, because the Find calls below need its entries; Find returns
            // null for a missing name.
            TextOnlyTutorial.instance.fillTexesList();
            if (TextOnlyTutorial.instance.textesList.Find(x => x.name == "FundTutorialText").isCompleted == false)
                TextOnlyTutorial.CurrenTextesTutorial.name = "FundTutorialText";
            if (TextOnlyTutorial.instance.textesList.Find(x => x.name == "FundTutorialText").isCompleted == true)
            {
                if (TextOnlyTutorial.instance.textesList.Find(x => x.name == "MedalTutorialText").isCompleted == false)
                    TextOnlyTutorial.CurrenTextesTutorial.name = "MedalTutorialText";
            }

            // Starts the chosen step after a 1 s DOTween delay. Completion is checked again inside
            // the delay, so a step finished during that second is not restarted.
            DOVirtual.DelayedCall(1, () =>
            {
                if (TextOnlyTutorial.instance.textesList.Find(x => x.name == "FundTutorialText").isCompleted == false)
                    StartCoroutine(TextOnlyTutorial.instance.startTextesTutorial("FundTutorialText"));

                if (TextOnlyTutorial.instance.textesList.Find(x => x.name == "FundTutorialText").isCompleted == true)
                {
                    if (TextOnlyTutorial.instance.textesList.Find(x => x.name == "MedalTutorialText").isCompleted == false)
                        StartCoroutine(TextOnlyTutorial.instance.startTextesTutorial("MedalTutorialText"));
                }
            });
        }
        #endregion
    }
    /// <summary>
    /// Marks the current text step complete and hides it. A step other than Medal, the two upgrade
    /// steps and the hourly gift step leads to the Medal step (Fund → Medal). The hourly gift step
    /// ends the chain and saves isTextTutorialDone. Any other step starts nothing.
    /// </summary>
    public void textTutorialCompleted()
    {
        TextOnlyTutorial.CurrenTextesTutorial.isCompleted = true;
        TextOnlyTutorial.instance.HidePanel();
        if (TextOnlyTutorial.CurrenTextesTutorial.name != "MedalTutorialText" && TextOnlyTutorial.CurrenTextesTutorial.name != "UpgradeTeamButtonTextTutorial" && TextOnlyTutorial.CurrenTextesTutorial.name != "UpgradeAimButtonTextTutorial" && TextOnlyTutorial.CurrenTextesTutorial.name != "HourlyGiftTextTutorial" && PublicManager.Instance.Parameters2.isTextTutorialDone.LocalValue == false)
        {
            StartCoroutine(TextOnlyTutorial.instance.startTextesTutorial("MedalTutorialText"));
        }
        else if (TextOnlyTutorial.CurrenTextesTutorial.name == "HourlyGiftTextTutorial")
        {
            textTutorialDone = true;
            PublicManager.Instance.UpdateParameter(PublicManager.Instance.Parameters2.isTextTutorialDone.SetUpdateValue(true));
        }

    }
    public void ShowMainMenu()
    {
        HomePanelActivator.Play(true);
    }

    /// <summary>
    /// Order matters: the blocker goes up, the last panel is reversed and matchmaking is shown
    /// before the side elements are hidden. The FriendMatchTimer component must exist on the
    /// activator; it runs only for friendly matches.
    /// </summary>
    public void ShowMatchMaking(bool isFriendlyMatch = false)
    {
        EnableBlocker();
        HideLastPanel();
        MatchMakingActivator.Play(true);
        if (isFriendlyMatch)
        {
            MatchMakingActivator.GetComponent<FriendMatchTimer>().StartTimer();
        }
        else
        {
            MatchMakingActivator.GetComponent<FriendMatchTimer>().Disable();
        }
        ShowMatchMake();
    }
    /// <summary>
    /// While the friend timer is visible, Back cancels the friend match instead of closing
    /// matchmaking.
    /// </summary>
    public void OnMatchMakingBackButtonClick()
    {
        if (MatchMakingActivator.GetComponent<FriendMatchTimer>().Parent.activeSelf)
        {
            MatchMakingActivator.GetComponent<FriendMatchTimer>().OnCancelClick();
        }
        else
        {
            HideMatchMaking();
        }
    }
    /// <summary>
    /// Leaves the Photon room if one was joined, otherwise disconnects. It then restores the home
    /// layout and last panel and re-enables the back button. afterTutorialDone is cleared first, so
    /// the showTexesTutorial call near the end cannot start another match.
    /// </summary>
    public void HideMatchMaking()
    {
        if (afterTutorialDone)
            afterTutorialDone = false;

        EnableBlocker();
        MainMenuHUDContoroller.FirstRun = true;
        if (NetworkManager.Instance.IsJoined)
        {
            PhotonNetwork.LeaveRoom();
            NetworkManager.Instance.IsJoined = false;
        }
        else
        {
            PhotonNetwork.Disconnect();
        }
        AudioManager.instance.onStopMatchMakeSound();

        // Fetches the back button collider before the reverse tween plays, and re-enables it once
        // the layout is restored.
        var backButton=MatchMakingActivator.transform.parent.Find("Back button").transform.GetComponentInChildren<BoxCollider>();
        MatchMakingActivator.Play(false);
        OnHideMatchmakingPage.Invoke();
        ShowLastPanel();

        backButton.enabled = true;

        showTexesTutorial();
        LoaingPanel.Instance.HideLoading();
    }
    public void ShowTournamanetPanel()
    {
        TournamanetPanelActivator.Play(true);
    }
    /// <summary>
    /// Shows the loading panel and hands off to PublicManager.FreeMatch.
    /// </summary>
    public void OpenHomeTeamSelection()
    {
        LoaingPanel.Instance.ShowLoading();
        PublicManager.Instance.FreeMatch();
    }

    /// <summary>
    /// Application.Quit runs only when the player answers yes; it has no effect in the editor.
    /// </summary>
    public void Quit()
    {
        DialogBoxUI.Show(Localization.Get("ExitGame"), DialogBoxButton.YesNo, (stat) =>
            {
                if (stat)
                {
                    Application.Quit();
                }
            });
    }

    /// <summary>
    /// Settings and login move together: showing or hiding settings also shows or hides the login
    /// element.
    /// </summary>
    void ShowSetting()
    {
        Showlogin();
        SettingIn.SendMessage("OnClick");
    }

    void HideSetting()
    {
        Hidelogin();
        SettingOut.SendMessage("OnClick");
    }
    void ShowProfile()
    {
        ProfileIn.SendMessage("OnClick");

    }

    void HideProfile()
    {
        ProfileOut.SendMessage("OnClick");
    }

    /// <summary>
    /// Shows the club element, along with login, only when none of the club, formations, teams or
    /// coaches panels is open.
    /// </summary>
    void ShowClub()
    {
        if (!ClubPanel.activeSelf && !ForamtionsPanel.activeSelf && !TeamsPanel.activeSelf && !CoachesPanel.activeSelf)
        {
            ClubIn.SendMessage("OnClick");
            Showlogin();
        }
    }

    void HideClub()
    {
        ClubOut.SendMessage("OnClick");
    }

    void Showlogin()
    {
        loginIn.SendMessage("OnClick");
    }
    void Hidelogin()
    {
        loginOut.SendMessage("OnClick");
    }

    void ShowMedal()
    {
        MedalIn.SendMessage("OnClick");
    }
    void HideMedal()
    {
        MedalOut.SendMessage("OnClick");
    }
    void ShowVideoAd()
    {
        VideoAdsIn.SendMessage("OnClick");
    }
    void HideVideoAd()
    {
        VideoAdsOut.SendMessage("OnClick");
    }
    void ShowMoney()
    {
        MoneyIn.SendMessage("OnClick");
    }
    void HideMoney()
    {
        MoneyOut.SendMessage("OnClick");
    }
    /// <summary>
    /// A VersionDataEventIndex of -1 means no event is running, so the leaderboard stays hidden.
    /// </summary>
    public void ShowLeaderboard()
    {
        if (PublicManager.Instance.VersionDataEventIndex != -1)
            LeaderboardIn.SendMessage("OnClick");
    }
    public void HideLeaderboard()
    {
        LeaderboardOut.SendMessage("OnClick");
    }
    /// <summary>
    /// Signed-in players who are already authenticated get the prediction panel at once. Otherwise
    /// the prediction engine is authenticated first, the flag is saved, and the panel opens in the
    /// save callback; a failure shows an error dialog. Guests get the sign-up dialog.
    /// </summary>
    public void ShowPredictionPanel()
    {
        if (!LoginAgentController.Instance.IsGuest)
        {
            if (PublicManager.Instance.Parameters2.isPredictionAuthenticate.LocalValue)
            {
                EnableBlocker();
                foreach (UIPlayTween item in PreductionActionButton.GetComponents<UIPlayTween>())
                {
                    item.Play(true);
                }
            }
            else
            {
                LoaingPanel.Instance.ShowLoading();
                VelroraKit.Instance.PredictionAuthenticate((status, response, error_message, code) =>
                {
                    LoaingPanel.Instance.HideLoading();

                    if (status || PredictionTestMode)
                    {
                        PublicManager.Instance.UpdateParameter(PublicManager.Instance.Parameters2.isPredictionAuthenticate.SetUpdateValue(true), () =>
                        {
                            Debug.Log("User Register in Predicion Engine");
                            EnableBlocker();
                            foreach (UIPlayTween item in PreductionActionButton.GetComponents<UIPlayTween>())
                            {
                                item.Play(true);
                            }
                            PredictionManager.Instance.offlineModeTest = PredictionTestMode;
                        }, LoaingPanel.Instance.HideLoading);
                    }
                    else
                    {
                        DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.Ok);
                    }
                }, true, true);
            }
        }
        else
        {
            DialogBoxUI.Show(Localization.Get("FriNoSignUp"), DialogBoxButton.OkCancel, (stat) =>
            {
            });
        }
    }
    /// <summary>
    /// When news is loaded, removeFromList runs and the counter label is refreshed before the news
    /// button slides in.
    /// </summary>
    void ShowNewsPanel()
    {
        if (NewsController.isNewsLoaded==true)
        {
            NewsController.Instance.removeFromList();
            NewsController.Instance.setCounterOfUIIcon(newsCountLabel);
        }
        NewsIn.SendMessage("OnClick");
    }
    void HideNewsPanel()
    {
        NewsOut.SendMessage("OnClick");
    }
    /// <summary>
    /// DisableBlocker2 is scheduled by its name string, so renaming that method silently stops the
    /// blocker from clearing. Repeated calls queue several invokes, and the earliest one clears the
    /// blocker, so it lasts 0.3 s from the first call.
    /// </summary>
    public void EnableBlocker()
    {
        if (RaycastBlocker != null)
        {
            RaycastBlocker.SetActive(true);
            Invoke("DisableBlocker2", 0.3f);
        }
    }
    public void DisableBlocker2()
    {
        RaycastBlocker.SetActive(false);
    }
    /// <summary>
    /// Clears the blocker at once, without waiting for the 0.3 s timer.
    /// </summary>
    public void DisableBlocker()
    {
        RaycastBlocker.SetActive(false);
    }

    public void ShowVideoAds()
    {
    }

    /// <summary>
    /// Forwards to PromptContorller to show the special offer prompt.
    /// </summary>
    public void ShowSpecialOffer()
    {
        PromptContorller.Instance.ShowSpecialOffer();
    }
    #endregion
}
