// The home of the menu: SimpleContorller's own panels, its side buttons' tweens and the buttons an offline player can't use.
using System.Linq;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// "Connect panel" (ConnectIn, ConnectOut) with its "Connect button" (GoOnline), shown to a
    /// player who isn't online; "Home panel" (HomePanelActivator; the panel the menu returns to)
    /// with "One button" (OnByOneAction), "Special event button" (EventPanelAction) and "AI button"
    /// (OpenHomeTeamSelection: the match against the AI); the match list is the MatchSelectionPanel
    /// the guest's register nag waits for, and its back shows the home panel (ShowMainMenu); "Login" holding "Login button" (ShowLoginRegister, shown to
    /// guests); "Subscription button" (SubscriptionClicked, shown by the markets that sell one),
    /// "Special offer button" (ShowSpecialOffer); the credits' tweens in the setting panel; the player's avatar on "Profile button"; "Shadow", the raycast blocker,
    /// "panels" and a hidden "Coaches panel". Each page event shows or hides the side buttons
    /// through their In and Out tweens, and the back buttons of the panels a side button opens
    /// return to the home page. OnlineButtons are the colliders an offline player can't use.
    /// </summary>
    static void BuildHome(GameObject menu, SimpleContorller simple)
    {
        var connect = Node("Connect panel", menu, false);
        simple.ConnectIn = PlayTween(menu, "ConnectIn", connect);
        simple.ConnectOut = PlayTween(menu, "ConnectOut", connect, false);
        simple.connectButton = Button(connect, "Connect button", simple, "GoOnline").GetComponent<BoxCollider>();

        var home = Node("Home panel", menu, false);
        simple.HomePanelActivator = PlayTween(menu, "HomePanelActivator", home);
        home.AddComponent<SetThisLastPanel>().activator = simple.HomePanelActivator;
        simple.OneCollider = Button(home, "One button", simple, "OnByOneAction").GetComponent<BoxCollider>();
        simple.OneCollider.gameObject.AddComponent<TweenColor>().enabled = false;
        simple.SpacialEventCollider = Button(home, "Special event button", simple, "EventPanelAction").GetComponent<BoxCollider>();
        Button(home, "AI button", simple, "OpenHomeTeamSelection");
        var matches = menu.transform.Find("One By One Panel").gameObject;
        matches.AddComponent<SetThisLastPanel>().activator = simple.onebyonePlaytween[0];
        simple.MatchSelectionPanel = matches;
        menu.transform.Find("One By One Panel/Back button/back").gameObject.AddComponent<UIButton>().onClick.Add(new EventDelegate(simple, "ShowMainMenu"));

        var login = Node("Login", menu);
        simple.LoginButton = Button(login, "Login button", simple, "ShowLoginRegister").gameObject;
        simple.SubscriptionButton = Button(menu, "Subscription button", simple, "SubscriptionClicked");
        simple.SpecialOfferButton = Button(menu, "Special offer button", simple, "ShowSpecialOffer").gameObject;
        simple.CreditForward = menu.transform.Find("Setting panel/CreditForward").GetComponent<UIPlayTween>();
        simple.CreditBackward = menu.transform.Find("Setting panel/CreditBackward").GetComponent<UIPlayTween>();
        SideButton(login, out simple.loginIn, out simple.loginOut);
        SideButton(menu.transform.Find("Setting button").gameObject, out simple.SettingIn, out simple.SettingOut);
        SideButton(menu.transform.Find("Profile button").gameObject, out simple.ProfileIn, out simple.ProfileOut);
        simple.AvatarSprite = Node("avatar", menu.transform.Find("Profile button").gameObject).AddComponent<UISprite>();
        simple.TorvevanAvatarSprite = Node("flag avatar", simple.AvatarSprite.transform.parent.gameObject, false).AddComponent<UI2DSprite>();
        SideButton(menu.transform.Find("Club button").gameObject, out simple.ClubIn, out simple.ClubOut);
        SideButton(simple.BankMoneyButton, out simple.MoneyIn, out simple.MoneyOut);
        SideButton(simple.BankMedalButton, out simple.MedalIn, out simple.MedalOut);
        SideButton(simple.VideoAdsButton, out simple.VideoAdsIn, out simple.VideoAdsOut);
        foreach (var back in new[] { "Setting panel/Back button/back", "Profile panel/Back button/back", "Bank Panel/Panel/back/back", "Leaderboard panel/Back button/back", "Prediction panel/Back button/back" })
            BackToHome(menu.transform.Find(back).gameObject, simple, false);
        BackToHome(menu.transform.Find("Club panel/Back button/back").gameObject, simple, true);
        foreach (var back in new[] { "Teams panel/Back button/back", "Formations panel/Back button/back" })
            menu.transform.Find(back).gameObject.AddComponent<UIButton>();
        simple.homeFormationSelectionPanel = simple.ForamtionsPanel;
        simple.CoachesPanel = Node("Coaches panel", menu, false);
        simple.profilePanel = menu.transform.Find("Profile panel").gameObject;

        var shadow = Node("Shadow", menu).AddComponent<TweenAlpha>();
        shadow.enabled = false;
        shadow.to = 0.6f;
        simple.ShadowTweener = shadow;
        simple.RaycastBlocker = Node("Raycast blocker", menu, false);
        simple.PanelsActivator = PlayTween(menu, "PanelsActivator", Node("panels", menu));
        simple.OnlineButtons = new[] { "Home panel/One button", "Home panel/Special event button", "Tournament button", "Leaderboard button", "Prediction button",
            "Friend button", "News button", "Social button", "Login/Login button", "Profile button", "Bank medal button", "Bank money button", "VideoAds button" }
            .Select(path => menu.transform.Find(path).GetComponent<BoxCollider>()).ToArray();
    }

    /// <summary>A side button's In and Out tweens: the pages show and hide it.</summary>
    static void SideButton(GameObject button, out UIPlayTween shown, out UIPlayTween hidden)
    {
        shown = PlayTween(button.transform.parent.gameObject, button.name + " in", button);
        hidden = PlayTween(button.transform.parent.gameObject, button.name + " out", button, false);
    }

    /// <summary>A panel's back button: it closes the panel and brings the home page back, and the club's also its last panel.</summary>
    static void BackToHome(GameObject back, SimpleContorller simple, bool lastPanel)
    {
        if (back.GetComponent<BoxCollider>() == null) back.AddComponent<BoxCollider>();
        var button = back.GetComponent<UIButton>() ?? back.AddComponent<UIButton>();
        button.onClick.Add(new EventDelegate(simple, "HomePage"));
        if (lastPanel) button.onClick.Add(new EventDelegate(simple, "ShowLastPanel"));
    }
}
