// The prompts part of the persistent UI: the prompts panel PromptContorller drives, with its pages.
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// The prompts panel (looked up at "dont destroy/UI Root (2)/prompts panel"): one page per
    /// prompt, each with the buttons PromptContorller answers; the news page holds NewsController.
    /// </summary>
    static void BuildPrompts(GameObject ui, PublicManager publicManager)
    {
        // The panel's controller is handed to PublicManager here, and the news page is handed over
        // at 254 as well, so both are reachable through it.
        var prompts = Node("prompts panel", ui).AddComponent<PromptContorller>();
        publicManager.promptsPanel = prompts;
        // The panel's own tween is kept as Activator, the one PromptContorller plays to open or
        // close the panel.
        prompts.Activator = PlayTween(prompts.gameObject, "Activator", prompts.gameObject);
        prompts.SubscriptionPanel = Node("SubscriptionPanel", prompts.gameObject);
        // Only this Ok button's GameObject is kept on the controller; the other buttons' returns
        // are dropped once their click is wired.
        prompts.SubscribeButton = Button(prompts.SubscriptionPanel, "Ok button", prompts, "SubscriptionOk").gameObject;
        Button(prompts.SubscriptionPanel, "Cancel button", prompts, "SubscriptionCancel");
        // This button's target, ShowVasRules, has its page built below as VasRulesPanel.
        Button(prompts.SubscriptionPanel, "Rules button", prompts, "ShowVasRules");
        prompts.SubcribeDescription = Label(prompts.SubscriptionPanel, "description");
        prompts.RegisterPanel = Node("RegisterPanel", prompts.gameObject);
        prompts.RegisterDescription = Label(prompts.RegisterPanel, "description");
        // Only the register description gets UILocalize; the subscription description above has
        // none.
        prompts.RegisterDescription.gameObject.AddComponent<UILocalize>();
        Button(prompts.RegisterPanel, "Ok button", prompts, "RegisterOk");
        Button(prompts.RegisterPanel, "Cancel button", prompts, "RegisterCancel");
        prompts.NoInternetPanel = Node("NoInternetPanel", prompts.gameObject);
        Label(prompts.NoInternetPanel, "message", "NoInternet");
        Button(prompts.NoInternetPanel, "Retry button", prompts, "Retry");
        Button(prompts.NoInternetPanel, "Offline button", prompts, "DontTry");
        prompts.SpecialOfferPanel = Node("SpecialOfferPanel", prompts.gameObject);
        Button(prompts.SpecialOfferPanel, "Buy button", prompts, "BuySpecialOffer");
        prompts.NewsPanel = Node("NewsPanel", prompts.gameObject);
        publicManager.newsPanel = prompts.NewsPanel;
        // The news page holds NewsController, which adds a row from newsBriefPrefab to the UITable
        // below for each brief.
        var news = prompts.NewsPanel.AddComponent<NewsController>();
        news.tableOfScrollView = Node("table", prompts.NewsPanel);
        news.tableOfScrollView.AddComponent<UITable>();
        news.newsBriefPrefab = NewsRowPrefab();
        // Both Close buttons, here and on the rules page, call the same Hide.
        Button(prompts.NewsPanel, "Close button", prompts, "Hide");
        // The friend-request and invite pages get no labels or buttons here.
        prompts.FriendRequestPanel = Node("FriendRequestPanel", prompts.gameObject);
        prompts.InviteRowsPanel = Node("InviteRowsPanel", prompts.gameObject);
        prompts.VasRulesPanel = Node("VasRulesPanel", prompts.gameObject);
        Label(prompts.VasRulesPanel, "text", "VasRules");
        Button(prompts.VasRulesPanel, "Close button", prompts, "Hide");
    }
}
