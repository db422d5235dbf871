// The friends part of the menu: the friends list, adding friends, requests, the block list, friendly matches and invitations.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The toggle group of the friend panel's tabs.</summary>
    const int FriendTabs = 27;

    /// <summary>
    /// "Friend button" (SimpleContorller.ShowFriendsPanel; its FriendActionButton opens the panel) and
    /// "Friend panel" (FriendPanel, and FriendMatchHandler, SimpleContorller's FriendTab): a tab a page,
    /// the friends (FriendMenu), adding (AddFriendMenu), the requests received and sent (RequestPanel),
    /// the block list (BlackListPanel) and invitations (InvitionMenu); its FriendMatchPanel opens
    /// "Friend match panel", the matches a challenge offers (MatchController of FriendlyMatch).
    /// "Friend requests" is the pop-up RequestPanel that shows the requests a push brought in the
    /// prompts panel's FriendRequestPanel. "Social" is SocialNetWorkManager with its panel of links.
    /// </summary>
    static void BuildFriends(GameObject menu)
    {
        var panel = Node("Friend panel", menu, false);
        var open = ButtonObject(menu, "Friend button");
        open.GetComponent<UIButton>().onClick.Add(new EventDelegate(() => SimpleContorller.Instance.ShowFriendsPanel()));
        panel.AddComponent<SetThisLastPanel>().activator = PlayTween(open, "FriendActionButton", panel);
        PlayTween(Node("Back button", panel), "back", panel, false);
        var friendPanel = panel.AddComponent<FriendPanel>();
        panel.AddComponent<FriendMatchHandler>();

        var requestRow = FriendRowPrefab<RequestRow>("Request row", false, "Accept button", "OnAcceptClick", "Deny button", "OnDenyClick", "Block button", "OnBlockClick");
        var friends = FriendPage<FriendMenu>(panel, "Friends", FriendRowPrefab<FriendRow>("Friend row", true, "Challenge button", "OnChallangeClick", "Delete button", "OnDeleteClick"));
        var add = friendPanel.AddFriendMenu = FriendPage<AddFriendMenu>(panel, "Add friend", FriendRowPrefab<AddFriendRow>("Add friend row", true, "Add button", "AddFriendClick"));
        add.SearchBar = Node("search", add.gameObject).AddComponent<UIInput>();
        Button(add.gameObject, "Find button", add, "FindClick");
        var received = FriendPage<RequestPanel>(panel, "Requests", requestRow);
        var sent = FriendPage<RequestPanel>(panel, "Sent", requestRow);
        sent.IsPendingRequest = true;
        var blocked = FriendPage<BlackListPanel>(panel, "Black list", FriendRowPrefab<BlackListRow>("Blocked row", true, "Unblock button", "OnUnBlockClick"));

        var invite = Node("Invite", panel, false).AddComponent<InvitionMenu>();
        invite.InvitionSection = Node("Share", invite.gameObject);
        Button(invite.InvitionSection, "Telegram button", invite, "OnTelegramClick");
        Button(invite.InvitionSection, "Sms button", invite, "OnSmsClick");
        Button(invite.InvitionSection, "More button", invite, "OnMoreDetailClick");
        invite.InviteSection = Node("Code", invite.gameObject);
        invite.InviteCode = Node("code", invite.InviteSection).AddComponent<UIInput>();
        Button(invite.InviteSection, "Submit button", invite, "OnSubmitInviteCodeClick");

        friendPanel.StartBtn = FriendTab(panel, "Friends tab", friends.gameObject, true);
        FriendTab(panel, "Add tab", add.gameObject);
        FriendTab(panel, "Requests tab", received.gameObject);
        FriendTab(panel, "Sent tab", sent.gameObject);
        FriendTab(panel, "Black list tab", blocked.gameObject);
        FriendTab(panel, "Invite tab", invite.gameObject);

        var matchPanel = Node("Friend match panel", panel, false);
        PlayTween(panel, "FriendMatchPanel", matchPanel);
        PlayTween(Node("Back button", matchPanel), "back", matchPanel, false);
        var matches = matchPanel.AddComponent<MatchController>();
        matches.type = MatchType.FriendlyMatch;
        var scroll = Node("scroll", matchPanel);
        scroll.AddComponent<UIScrollView>();
        matches.StadiumsGrid = Node("grid", scroll).AddComponent<UIGrid>();
        matches.SpriteMatchPrefab = PlayerLoop.BuildPrefab(MatchRowPrefab).GetComponent<MatchRow>();
        var publicManager = Object.FindObjectOfType<PublicManager>();

        var popUp = PromptContorller.Instance.FriendRequestPanel;
        if (popUp.transform.childCount == 0)
        {
            Node("Table", Node("scroll", popUp)).AddComponent<UITable>();
            Button(popUp, "Close button", PromptContorller.Instance, "Hide");
        }
        FriendPage<RequestPanel>(menu, "Friend requests", requestRow, true).PopUp = true;

        var social = Node("Social", menu).AddComponent<SocialNetWorkManager>();
        Button(menu, "Social button", social, "ToggleSocialPanel");
        var links = Node("Social panel", menu, false);
        social.socialPanel = PlayTween(social.gameObject, "socialPanel", links);
        Button(links, "Telegram button", social, "OpenTelegramPage");
        Button(links, "Instagram button", social, "OpenInstagramPage");
    }

    /// <summary>A page of rows: its table, scroll bar (at the top) and loading row, and the row prefab it adds.</summary>
    static T FriendPage<T>(GameObject panel, string name, GameObject row, bool active = false) where T : BaseFriendPanel
    {
        var page = Node(name, panel, active).AddComponent<T>();
        page.Table = Node("Table", page.gameObject).AddComponent<UITable>();
        page.ScrollBar = Node("Scroll bar", page.gameObject).AddComponent<UIScrollBar>();
        page.ScrollBar.value = 0;
        page.LoadingRow = Node("Loading", page.gameObject, false).transform;
        page.RowObj = row;
        return page;
    }

    /// <summary>A tab of the friend panel: on, it shows its page (the friends' tab starts on).</summary>
    static UIToggle FriendTab(GameObject panel, string name, GameObject page, bool on = false)
    {
        var tab = Node(name, panel).AddComponent<UIToggle>();
        tab.gameObject.AddComponent<BoxCollider>();
        tab.group = FriendTabs;
        tab.startsActive = on;
        tab.gameObject.AddComponent<UIToggledObjects>().activate.Add(page);
        return tab;
    }

    /// <summary>
    /// A row prefab: the avatar, the name, a button (name, method of the row) each with a label, the
    /// first one's the row's localized BtnLabel; with details, FriendMoreDetailRow's stats that a
    /// click on the row opens.
    /// </summary>
    static GameObject FriendRowPrefab<T>(string name, bool details, params string[] buttons) where T : BaseFriendRow
    {
        return PlayerLoop.BuildPrefab(() =>
        {
            var row = new GameObject(name).AddComponent<T>();
            row.gameObject.AddComponent<BoxCollider>();
            row.BaseRowItems = new FriendRowBaseItemClass { Avatar = Node("avatar", row.gameObject).AddComponent<UISprite>(), NickName = Label(row.gameObject, "name") };
            for (int i = 0; i < buttons.Length; i += 2)
            {
                var label = Label(Button(row.gameObject, buttons[i], row, buttons[i + 1]).gameObject, "label");
                if (i > 0) continue;
                row.BaseRowItems.BtnLabel = label;
                label.gameObject.AddComponent<UILocalize>();
            }
            if (details)
            {
                var more = row.gameObject.AddComponent<FriendMoreDetailRow>();
                var stats = Node("Details", row.gameObject, false);
                more.Menu = PlayTween(row.gameObject, "Menu", stats);
                more.Level = Label(stats, "level");
                more.MatchCount = Label(stats, "matches");
                more.WinCycle = Label(stats, "win streak");
                more.WinPercent = Label(stats, "win percent");
                more.TotalFund = Label(stats, "coins");
                more.TotalMedal = Label(stats, "medals");
            }
            return row.gameObject;
        });
    }
}
