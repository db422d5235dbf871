// The scene builders: the root objects at the paths the code looks up, carrying the game's real components (Unity reads these from scene files).
using System.Collections.Generic;
using AnimationOrTween;
using TordeLix;
using UnityEngine;

/// <summary>
/// Builds "Merged": on the first load also the persistent root "dont destroy" (managers, prompts,
/// dialogs, loading overlay), which a splash scene would create in the game; then the menu
/// (SoccerMenu) and the match (SoccerField) under SceneActivator. Fields left unset get Unity's
/// values from the engine (placeholders named after the field).
/// </summary>
public static partial class Scenes
{
    /// <summary>The game's ID at the backend (VelroraKit.GameID, an inspector value).</summary>
    public const int GameID = 1;

    public static void BuildMerged()
    {
        // GameObject.Find matches only active objects by name. The persistent root is active and
        // survives scene loads, so a second build of Merged finds it and skips BuildPersistent.
        // Without this check, every reload would add a second set of managers and UI.
        if (GameObject.Find("dont destroy") == null) BuildPersistent();
        // Node with no parent puts SceneActivator, SoccerMenu and SoccerField at the scene root.
        // The menu and the match are linked to the activator through its fields, not through the
        // hierarchy.
        var activator = Node("SceneActivator").AddComponent<SceneActivator>();
        activator.SoccerMenu = Node("SoccerMenu");
        activator.SoccerField = Node("SoccerField");
        BuildMenu(activator.SoccerMenu);
        BuildField(activator.SoccerField);
        // The match hints get the same SoccerField root as BuildField, so BuildField runs first.
        BuildMatchHints(activator.SoccerField);
    }

    /// <summary>The managers and the UI that live through every scene load.</summary>
    static void BuildPersistent()
    {
        var root = Node("dont destroy");
        // DontDestroyOnLoad acts on root objects, which is why "dont destroy" is made with no
        // parent. Everything built under it, the UI root and the managers, is carried through
        // scene loads with it.
        Object.DontDestroyOnLoad(root);
        var ui = Node("UI Root (2)", root);
        // Every Node is active by default, so Unity runs a component's Awake inside AddComponent,
        // before the field assignments that follow it. Here and below, only Start and later
        // callbacks see the wired fields.
        var loading = Node("loading", ui).AddComponent<LoaingPanel>();
        Label(loading.gameObject, "Loading", "Loading");

        var managers = Node("Managers", root);
        var publicManager = Node("PublicManager", managers).AddComponent<PublicManager>();
        // PublicManager gets the loading panel and, further down, the Photon controller as
        // references. Both are plain field assignments after AddComponent.
        publicManager.loadingPanel = loading;
        // The backend game ID comes from the GameID constant above.
        Node("VelroraKit", managers).AddComponent<VelroraKit>().GameID = GameID;
        Node("RequestHelper", managers).AddComponent<RequestHelper>();
        Node("ServerAccess", managers).AddComponent<ServerAccess>();
        Node("CheckVersion", managers).AddComponent<CheckVersion>();
        Node("ParameterHelper", managers).AddComponent<ParameterHelper>();
        publicManager.PhotonConnectionController = Node("PhotonConnection", managers).AddComponent<PhotonConnectionCtrl>();
        Node("AudioManager", managers).AddComponent<AudioManager>();
        // AudioResources gets its sound lists filled in BuildSounds before anything plays.
        BuildSounds(Node("AudioResources", managers).AddComponent<AudioResourcesManger>());

        BuildDialogs(ui);
        BuildPrompts(ui, publicManager);
        var popups = Node("popups", ui).AddComponent<PopupController>();
        // Both prompt bars hang under the popups object and are built the same way. Only their
        // names and the PopupController fields that receive them differ.
        popups.GamePrompts = PromptBar(popups.gameObject, "game prompts");
        popups.CoachPrompts = PromptBar(popups.gameObject, "coach prompts");
    }

    /// <summary>A prompt bar: the row, its bar sliding in with a position tween, and its text.</summary>
    static PopupRow PromptBar(GameObject parent, string name)
    {
        var row = Node(name, parent).AddComponent<PopupRow>();
        // The bar starts inactive, so it stays hidden until the Activator play tween shows it.
        var bar = Node("bar", row.gameObject, false);
        var slide = bar.AddComponent<TweenPosition>();
        // The position tween is disabled so it does not run on its own at start; the row's play
        // tween drives it. It slides from (0, 100, 0) to the tween's default target over 0.3
        // seconds.
        slide.enabled = false;
        slide.from = new Vector3(0, 100, 0);
        slide.duration = 0.3f;
        row.target = slide;
        // The Activator plays forward on the bar. Its DisableAfterReverse setting from PlayTween
        // deactivates the bar again after a reverse play.
        row.Activator = PlayTween(row.gameObject, "Activator", bar);
        row.Message = Label(bar, "message");
        return row;
    }

    /// <summary>The message box and the input box: a label, a positive and a negative button.</summary>
    static void BuildDialogs(GameObject ui)
    {
        var dialog = Node("dialog box", ui).AddComponent<DialogBoxUI>();
        dialog.panel = Node("panel", dialog.gameObject);
        dialog.messageLabel = Label(dialog.panel, "message");
        // The click handler is named as a string ("OnPositiveClick"), so NGUI's EventDelegate
        // finds the method on DialogBoxUI by name. Renaming that method breaks the button without
        // a compile error.
        dialog.positiveButton = Button(dialog.panel, "positive button", dialog, "OnPositiveClick");
        dialog.positiveLabel = Label(dialog.positiveButton.gameObject, "label");
        dialog.negativeButton = Button(dialog.panel, "negative button", dialog, "OnNegativeClick");
        dialog.negativeLabel = Label(dialog.negativeButton.gameObject, "label");

        var input = Node("input box", ui).AddComponent<InputBoxUI>();
        input.panel = Node("panel", input.gameObject);
        input.messageLabel = Label(input.panel, "message");
        input.input = Node("input", input.panel).AddComponent<UIInput>();
        // Only the label of the input box's positive button is kept on InputBoxUI. The button
        // itself is reached through the label's parent.
        input.positiveLabel = Label(Button(input.panel, "positive button", input, "OnPositiveClick").gameObject, "label");
        input.negativeButton = Button(input.panel, "negative button", input, "OnNegativeClick");
        input.negativeLabel = Label(input.negativeButton.gameObject, "label");
    }

    /// <summary>The sounds AudioManager looks up by name: blank clips, as the art is not here.</summary>
    static void BuildSounds(AudioResourcesManger sounds)
    {
        // Each name becomes one SoundStruct whose clip is loaded from Resources/Sounds/<name>. The
        // name must match an asset, as Resources.Load gives a null clip when none exists. All menu
        // sounds here are Normal type on the ItemsSound channel.
        sounds.MenuSoundList = Sounds(AudioManagerSystem.Type.Normal, ChannelOfPlay.ItemsSound, "BackButton", "FormationSelection", "FundChange", "LevelUP",
            "MatchMakeFindOponentSearch", "MatchMakingSearch", "NoButtonSound", "PageIn", "PageOut", "PopUpSournd", "Purchase", "PurchaseErrorSound",
            "SetttingTouch", "SkillChange", "TapSwitch", "TeamSelection", "Touch", "UpgradeTeam", "YesButtonSound");
        // The background music is appended to the menu list, but with the ThemeMusic type and its
        // own channel.
        sounds.MenuSoundList.AddRange(Sounds(AudioManagerSystem.Type.ThemeMusic, ChannelOfPlay.BackgroundMusic, "BackgroundMusic"));
        sounds.InGameSoundList = Sounds(AudioManagerSystem.Type.Normal, ChannelOfPlay.GamePlaySound, "DisconnectWaiting", "FinishWhistle", "GoalWhistling",
            "NearEndTurn", "StartWhistling", "TurnChange");
        sounds.InGameSoundList.AddRange(Sounds(AudioManagerSystem.Type.Normal, ChannelOfPlay.AudienceSound, "AudienceAfterGoal", "AudienceInStart",
            "ClappingForLossingGame", "ClappingForWinningGame"));
        // Ball hits use the BallHit type and collisions the ColidedReaction type, both on the
        // gameplay channel. Their names must stay as listed, because AudioManager looks sounds up
        // by name.
        sounds.InGameSoundList.AddRange(Sounds(AudioManagerSystem.Type.BallHit, ChannelOfPlay.GamePlaySound, "BallHitHardToNut", "BallHitSoftToNut", "BallHitToNut"));
        sounds.InGameSoundList.AddRange(Sounds(AudioManagerSystem.Type.ColidedReaction, ChannelOfPlay.GamePlaySound, "BallHitToGoalPost", "NutHitToGoalPost",
            "NutHitToNut", "NutHitToWall"));
        sounds.InGameAnnouncerSoundList = new List<SoundStruct>();
        // One announcer sound per Announcer value, named after the value plus "1"; for example,
        // Announcer.MissGoal gives "MissGoal1".
        foreach (Announcer tag in System.Enum.GetValues(typeof(Announcer)))
            sounds.InGameAnnouncerSoundList.AddRange(Sounds(AudioManagerSystem.Type.Announcer, ChannelOfPlay.AnnouncerSound, tag + "1"));
        // The tag is recovered from the name: "MissGoal1" trims to "MissGoal" and parses back to
        // Announcer.MissGoal. TrimEnd strips every trailing '1', so an Announcer name ending in
        // '1' would not round-trip. This loop runs before the two extra sounds below are added,
        // since their names do not parse.
        foreach (var sound in sounds.InGameAnnouncerSoundList) sound.announcerTag = (Announcer)System.Enum.Parse(typeof(Announcer), sound.name.TrimEnd('1'));
        sounds.InGameAnnouncerSoundList.Add(new SoundStruct { name = "ExtraTime", inputClip = Clip("ExtraTime"), channel = ChannelOfPlay.AnnouncerSound, type = AudioManagerSystem.Type.Announcer, announcerTag = Announcer.Normal });
        // The extra sounds set their tags directly. "MissGoal2" shares Announcer.MissGoal with
        // "MissGoal1", so that tag has two clips, while "ExtraTime" is tagged Normal.
        sounds.InGameAnnouncerSoundList.Add(new SoundStruct { name = "MissGoal2", inputClip = Clip("MissGoal2"), channel = ChannelOfPlay.AnnouncerSound, type = AudioManagerSystem.Type.Announcer, announcerTag = Announcer.MissGoal });
        // The tutorial list is left empty rather than null.
        sounds.TutorialSoundList = new List<SoundStruct>();
    }

    /// <summary>
    /// Builds one SoundStruct per name, all with the same type and channel. With no names, it
    /// returns an empty list.
    /// </summary>
    static List<SoundStruct> Sounds(AudioManagerSystem.Type type, ChannelOfPlay channel, params string[] names)
    {
        var list = new List<SoundStruct>();
        foreach (var name in names) list.Add(new SoundStruct { name = name, inputClip = Clip(name), type = type, channel = channel });
        return list;
    }

    static AudioClip Clip(string name)
    {
        // The path is relative to a Resources folder, so the clip files must sit under
        // Resources/Sounds.
        return Resources.Load<AudioClip>("Sounds/" + name);
    }

    /// <summary>
    /// The main menu: its controllers in the order their Awake needs one another, then the
    /// SimpleContorller that drives them.
    /// </summary>
    static void BuildMenu(GameObject menu)
    {
        BuildLogin(menu);
        BuildTextTutorial(menu);
        // The network object is created with no parent, so it sits at the scene root rather than
        // under the menu.
        var network = Node("NetworkManager");
        network.AddComponent<NetworkManager>();
        network.AddComponent<NetworkTurnManager>();
        var hud = Node("MainMenuHUD", menu).AddComponent<MainMenuHUDContoroller>();
        Node("FriendMatchListener", menu).AddComponent<FriendMatchListener>();
        Node("InGameFriendReqHandler", menu).AddComponent<InGameFriendReqHandler>();
        Node("InstanceManager", menu).AddComponent<InstanceManager>();
        Node("PanelsManager", menu).AddComponent<PanelsManager>();
        Node("CoroutineAgent", menu).AddComponent<CoroutineAgent>();
        BuildSettingPanel(menu);
        BuildProfile(menu);
        BuildBank(menu);
        BuildClub(menu);
        BuildPrediction(menu);
        BuildFriends(menu);
        BuildAds(menu);
        BuildMatchSelection(menu);
        var events = BuildEvents(menu, hud);
        // SimpleContorller is added only after every panel builder above has run. Each
        // Transform.Find path below must then name an object those builders created; a missing
        // path gives null, and the following .gameObject or GetComponent throws.
        var simple = Node("SimpleContorller", menu).AddComponent<SimpleContorller>();
        simple.PreductionActionButton = menu.transform.Find("Prediction button/PreductionActionButton").gameObject;
        simple.ClubPanel = menu.transform.Find("Club panel").gameObject;
        simple.TeamsPanel = menu.transform.Find("Teams panel").gameObject;
        simple.ForamtionsPanel = menu.transform.Find("Formations panel").gameObject;
        // GetComponentInChildren with true also searches inactive objects, which many of the
        // panels are.
        simple.teamUpgradeController = menu.GetComponentInChildren<TeamUpgradeController>(true);
        simple.VideoAdsButton = menu.transform.Find("VideoAds button").gameObject;
        simple.FriendActionButton = menu.transform.Find("Friend button/FriendActionButton").gameObject;
        simple.friendPanel = menu.transform.Find("Friend panel").gameObject;
        simple.FriendTab = simple.friendPanel.GetComponent<FriendMatchHandler>();
        simple.FriendMatchPanel = menu.transform.Find("Friend panel/FriendMatchPanel").GetComponent<UIPlayTween>();
        simple.FirebaseListener = menu.transform.Find("Friend requests").GetComponent<RequestPanel>();
        simple.LeaderboardPanel = menu.transform.Find("Leaderboard panel").gameObject;
        simple.LeaderboardIn = menu.transform.Find("LeaderboardIn").GetComponent<UIPlayTween>();
        simple.LeaderboardOut = menu.transform.Find("LeaderboardOut").GetComponent<UIPlayTween>();
        simple.NewsIn = menu.transform.Find("NewsIn").GetComponent<UIPlayTween>();
        simple.NewsOut = menu.transform.Find("NewsOut").GetComponent<UIPlayTween>();
        simple.newsCountLabel = menu.transform.Find("News button/count").GetComponent<UILabel>();
        simple.TournamanetPanelActivator = menu.transform.Find("Tournament button").GetComponent<UIPlayTween>();
        simple.specialEventPromptPanel = menu.transform.Find("Event welcome").gameObject;
        simple.leagueBartarBackPanel = menu.transform.Find("League bar/Back button").gameObject;
        simple.LeaderBoardButton = menu.transform.Find("Leaderboard button").GetComponent<BoxCollider>();
        simple.GiftObject = Node("Gift", simple.gameObject).AddComponent<TweenScale>();
        // The gift's scale tween is disabled so it waits to be played. The collider and button
        // make it clickable, and its click calls GetHourlyGift on SimpleContorller by name.
        simple.GiftObject.enabled = false;
        simple.GiftObject.gameObject.AddComponent<BoxCollider>();
        simple.GiftObject.gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(simple, "GetHourlyGift"));
        simple.GiftCounter = Node("GiftCounter", simple.gameObject).AddComponent<TweenScale>();
        simple.GiftCounter.enabled = false;
        simple.BankMoneyButton = menu.transform.Find("Bank money button").gameObject;
        simple.BankMedalButton = menu.transform.Find("Bank medal button").gameObject;
        simple.MatchMakingActivator = menu.transform.Find("MatchMaking/MatchMakingActivator").GetComponent<UIPlayTween>();
        simple.onebyonePlaytween = new UIPlayTween[4];
        // Each of the four play tweens first gets its own hidden panelN object as target, so none
        // is left without one.
        for (int i = 0; i < simple.onebyonePlaytween.Length; i++)
            simple.onebyonePlaytween[i] = PlayTween(simple.gameObject, "onebyonePlaytween" + i, Node("panel" + i, simple.gameObject, false));
        // Only the first play tween is then pointed at the real "One By One Panel".
        simple.onebyonePlaytween[0].tweenTarget = menu.transform.Find("One By One Panel").gameObject;
        simple.eventController = events;
        // BuildHome runs last because it receives the finished SimpleContorller.
        BuildHome(menu, simple);
    }

    /// <summary>
    /// The setting panel: a toggle per sound channel, on while the channel plays. A change is kept
    /// in the player's settings and applied to AudioManager, as the panel's toggles are wired. The
    /// "Credits button" (ToggleCredit) shows and hides the "Credits panel".
    /// </summary>
    static void BuildSettingPanel(GameObject menu)
    {
        // The panel starts inactive and is opened by the "Setting button" play tween at the end of
        // this method.
        var panel = Node("Setting panel", menu, false);
        // The toggles' start states come from the settings saved on disk at build time. A toggle
        // is on when its channel is not muted: MusicMute = true makes the Music toggle start off.
        var saved = new UserSettings().Load();
        SettingToggle(panel, "Music", !saved.MusicMute, (s, mute) => s.MusicMute = mute, mute => AudioManager.instance.musicToggle(mute));
        SettingToggle(panel, "Sfx", !saved.SFXMute, (s, mute) => s.SFXMute = mute, mute => AudioManager.instance.sfxToggle(mute));
        SettingToggle(panel, "Announcer", !saved.AnnouncerMute, (s, mute) => s.AnnouncerMute = mute, mute => AudioManager.instance.announcerToggle(mute));
        // The back button plays the panel's tweens in reverse. Through DisableAfterReverse, that
        // deactivates the panel once the reverse play ends.
        PlayTween(Node("Back button", panel), "back", panel, false);
        var credits = Node("Credits panel", panel, false);
        Label(credits, "text", "Credits");
        PlayTween(panel, "CreditForward", credits);
        PlayTween(panel, "CreditBackward", credits, false);
        // SimpleContorller.Instance is read inside the lambda, at click time. That is why this
        // wiring works even though SimpleContorller is created later in BuildMenu.
        ButtonObject(panel, "Credits button").GetComponent<UIButton>().onClick.Add(new EventDelegate(() => SimpleContorller.Instance.ToggleCredit()));
        var open = ButtonObject(menu, "Setting button");
        open.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => SimpleContorller.Instance.SettingClicked()));
        // The same "Setting button" click both calls SettingClicked and plays the panel's tweens
        // forward to open it.
        open.AddComponent<UIPlayTween>().tweenTarget = panel;
    }

    static void SettingToggle(GameObject panel, string name, bool on, System.Action<UserSettings, bool> store, System.Action<bool> apply)
    {
        var toggle = Node(name, panel).AddComponent<UIToggle>();
        // The collider is what NGUI's event system hits, so a toggle without one never receives
        // clicks.
        toggle.gameObject.AddComponent<BoxCollider>();
        toggle.startsActive = on;
        toggle.onChange.Add(new EventDelegate(() =>
        {
            // UIToggle.current is the toggle whose change NGUI is reporting. A cleared toggle
            // means muted; for example, unticking Music gives mute = true.
            bool mute = !UIToggle.current.value;
            // The change is written into PublicManager's live settings, not the copy loaded in
            // BuildSettingPanel. It is saved before AudioManager applies it, so a failure in apply
            // still leaves the choice stored.
            store(PublicManager.Instance.setting, mute);
            PublicManager.Instance.setting.Save();
            apply(mute);
        }));
    }

    #region Helpers
    static GameObject Node(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // Passing false keeps the local position, rotation and scale as set. So a new node sits at
        // its parent's origin, not at the world origin.
        if (parent != null) go.transform.SetParent(parent.transform, false);
        // An inactive node delays Awake of its components until it is first activated. An active
        // node under an inactive parent still counts as inactive in the hierarchy.
        go.SetActive(active);
        return go;
    }

    static UILabel Label(GameObject parent, string name, string text = "")
    {
        var label = Node(name, parent).AddComponent<UILabel>();
        // With no text given, the label starts empty.
        label.text = text;
        return label;
    }

    /// <summary>A button whose click calls a method of a component, as NGUI wires it in the inspector.</summary>
    static UIButton Button(GameObject parent, string name, MonoBehaviour target, string method)
    {
        var go = Node(name, parent);
        // Without the collider, NGUI's event system cannot hit the button, so it would never be
        // clicked.
        go.AddComponent<BoxCollider>();
        var button = go.AddComponent<UIButton>();
        // The handler is named by string and resolved on the target component at runtime.
        button.onClick.Add(new EventDelegate(target, method));
        return button;
    }

    /// <summary>An object a click reaches: a collider and a button.</summary>
    static GameObject ButtonObject(GameObject parent, string name)
    {
        var go = Node(name, parent);
        go.AddComponent<BoxCollider>();
        go.AddComponent<UIButton>();
        return go;
    }

    /// <summary>A play tween that opens (forward) or closes (reverse) a panel.</summary>
    static UIPlayTween PlayTween(GameObject parent, string name, GameObject target, bool forward = true)
    {
        var tween = Node(name, parent).AddComponent<UIPlayTween>();
        tween.tweenTarget = target;
        // Forward plays the target's tweens toward their end state and Reverse plays them back to
        // the start.
        tween.playDirection = forward ? Direction.Forward : Direction.Reverse;
        // After a reverse play finishes, the target object is deactivated. This is how closing a
        // panel also hides it.
        tween.disableWhenFinished = DisableCondition.DisableAfterReverse;
        return tween;
    }
    #endregion
}
