// The profile part of the menu: ProfileController, ProfileDrawer, the avatar choice, the subscription slides.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// "Profile panel" (ProfileController), opened by "Profile button": the player's labels, the
    /// nickname, logout and unsubscribe buttons, "Achievements" (a row for each achievement it is
    /// given), and "Avatar panel" (AvatarSeletionController) whose tween is the controller's
    /// avatrActivator. "Subscription tutorial" holds the slides
    /// PublicManager.ShowSubscriptionTutorial opens. ProfileDrawer is the match HUD's
    /// (GameHUDContorller.ProfileInMatch), not the menu's.
    /// </summary>
    static void BuildProfile(GameObject menu)
    {
        var panel = Node("Profile panel", menu, false);
        var profile = panel.AddComponent<ProfileController>();
        // The profile button does two things: its onClick asks SimpleContorller.ProfileClicked,
        // and its UIPlayTween plays the panel forward.
        var open = ButtonObject(menu, "Profile button");
        open.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => SimpleContorller.Instance.ProfileClicked()));
        open.AddComponent<UIPlayTween>().tweenTarget = panel;
        PlayTween(Node("Back button", panel), "back", panel, false);

        profile.ProfileNameLable = Label(panel, "name");
        profile.IdLable = Label(panel, "id");
        profile.LevelLable = Label(panel, "level");
        profile.LevelSprite = Node("level bar", panel).AddComponent<UISprite>();
        profile.WinStreak = Label(panel, "win streak");
        profile.WinPercentLable = Label(panel, "win percent");
        profile.TotalCoinWinsLable = Label(panel, "coins won");
        profile.TournamentWonLable = Label(panel, "tournaments won");
        profile.TotalMatches = Label(panel, "matches");
        profile.TotalSkillWon = Label(panel, "medals won");
        profile.ProfileImage = Node("avatar", panel).AddComponent<UISprite>();
        // The avatar exists in two forms, a UISprite and a UI2DSprite "flag avatar", matching the
        // two row prefabs built for the avatar grid below.
        profile.TorvevanProfileImage = Node("flag avatar", panel, false).AddComponent<UI2DSprite>();
        profile.SelectedTeam = Node("team", panel).AddComponent<UI2DSprite>();
        Button(panel, "Nickname button", profile, "ChangeNickName");
        profile.logoutButton = Button(panel, "Logout button", profile, "Logout").gameObject;
        profile.UnsubscribeButton = Button(panel, "Unsubscribe button", profile, "UnSubscribe").gameObject;
        profile.Achievment = Node("Achievements", panel).AddComponent<AchievmentsDrawer>();
        profile.Achievment.Grid = Node("grid", profile.Achievment.gameObject).AddComponent<UIGrid>();
        // The achievement row is built once as a prefab from this factory, and the drawer holds it
        // as its template.
        profile.Achievment.AchievmentTemplate = PlayerLoop.BuildPrefab(() => new GameObject("Achievement row").AddComponent<AchievmetnRow>().gameObject);

        var avatars = Node("Avatar panel", panel, false);
        // The avatar panel's TweenScale starts disabled so it does not run when created, and it
        // grows from zero over 0.3 s once played; the controller keeps it as avatrActivator.
        var tween = avatars.AddComponent<TweenScale>();
        tween.enabled = false;
        tween.from = Vector3.zero;
        tween.duration = 0.3f;
        profile.avatrActivator = tween;
        ButtonObject(panel, "Avatar button").AddComponent<UIPlayTween>().tweenTarget = avatars;
        var choice = avatars.AddComponent<AvatarSeletionController>();
        choice.profileController = profile;
        // Activator is a play-tween on the avatar panel that targets the panel itself.
        choice.Activator = PlayTween(avatars, "Activator", avatars);
        // This grid is the UIExtensions.Grid type, not NGUI's UIGrid used for the achievements.
        choice.Grid = Node("grid", avatars).AddComponent<UIExtensions.Grid>();
        choice.ItemRow = AvatarRowPrefab<UISprite>("avatar row");
        choice.TorvevanItemRow = AvatarRowPrefab<UI2DSprite>("flag row");

        // The slides hang under the menu, not the profile panel, so they can open while the
        // profile is closed.
        var slides = Node("Subscription tutorial", menu, false).AddComponent<SubscriptionTutorialManager>();
        slides.image = Node("image", slides.gameObject).AddComponent<UISprite>();
        slides.imageLabel = Label(slides.gameObject, "text");
        slides.next = Button(slides.gameObject, "Next button", slides, "OnNextClicked").gameObject;
        slides.close = Button(slides.gameObject, "Close button", slides, "OnCloseClicked").gameObject;
        // This needs a PublicManager already in the scene; if FindObjectOfType returns null, the
        // assignment throws.
        Object.FindObjectOfType<PublicManager>().subscriptionTutorialManager = slides;
    }

    /// <summary>An avatar row prefab: its picture widget and the AvatarRow a press selects.</summary>
    static GameObject AvatarRowPrefab<T>(string name) where T : UIWidget
    {
        // Each call builds one prefab, so the two calls above give two separate row templates that
        // differ only in widget type T.
        return PlayerLoop.BuildPrefab(() =>
        {
            var row = new GameObject(name);
            row.AddComponent<T>();
            var avatar = row.AddComponent<AvatarRow>();
            // NGUI buttons receive presses through a collider, so the BoxCollider is what lets the
            // UIButton on the next line fire.
            row.AddComponent<BoxCollider>();
            // The delegate calls "Select" by name on this row's AvatarRow, so the string must
            // match that method's name.
            row.AddComponent<UIButton>().onClick.Add(new EventDelegate(avatar, "Select"));
            return row;
        });
    }
}
