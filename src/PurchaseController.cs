/*
 * Runs the client side of a purchase for a concrete store subclass. BuyItem stores the economy,
 * club id, parameter lists and callback in fields, checks the balance with CheckPaidTemp and may
 * ask for confirmation. Buy then passes the key to BuyFromMarket or BuyFromServer. BuyGood later
 * reads the same fields to send a batched server request, applies the returned balances and
 * parameters, and reports through the stored callback and its own callBack. All of this state
 * lives in shared fields, so each BuyItem call replaces the previous purchase's data.
 */
using UnityEngine;
using System;
using TordeLix;

public abstract class PurchaseController : MonoBehaviour
{
    public abstract void InitStore();

    public bool IsInitialized { get { return IsStoreInitialized(); } }

    /// <summary>
    /// Lazily finds an active PurchaseController and caches it. The cache stays null while none
    /// exists, so a later call searches again.
    /// </summary>
    public static PurchaseController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = UnityEngine.Object.FindObjectOfType<PurchaseController>();
            }
            return instance;
        }
        set { instance = value; }
    }

    private static PurchaseController instance;
    public string payload;
    /// <summary>
    /// BuyGood sends its purchaseToken with the buy request, and StoreEventHandler logs all of its
    /// fields.
    /// </summary>
    protected PurchaseLog purchaseLog;
    protected IParameter[] setParameters;
    protected IParameter[] getParameters;
    protected Economy purchasedPack;

    /// <summary>
    /// Chosen in BuyItem and read again in BuyGood to pick the success message; Silence means no
    /// success dialog.
    /// </summary>
    private EconomyMessageBoxType messageBoxType;

    protected System.Action<bool> ItemPurchasedCallback;
    /// <summary>
    /// -1 when no purchase is pending; BuyItem sets it and a declined confirmation resets it.
    /// </summary>
    protected int MyClubId = -1;

    /// <summary>
    /// Clears the callback after invoking it, so each stored callback fires at most once even if
    /// several paths report a result.
    /// </summary>
    public void OnItemPurchasedCallback(bool status)
    {
        if (ItemPurchasedCallback != null)
        {
            ItemPurchasedCallback(status);
        }
        ItemPurchasedCallback = null;
    }

    [Serializable]
    public struct PurchaseLog
    {
        [SerializeField]
        public string userID;
        [SerializeField]
        public string itemID;
        [SerializeField]
        public int price;
        [SerializeField]
        public int currency;
        [SerializeField]
        public string orderId;
        [SerializeField]
        public string purchaseToken;
    }

    /// <summary>
    /// Entry point for a purchase. The fields set here are what the subclasses and BuyGood read
    /// later, so they are stored before anything else runs.
    /// </summary>
    public void BuyItem(Economy economy, int myClubId, IParameter[] getParam, IParameter[] setParam, EconomyMessageBoxType msgBoxType, System.Action<bool> callback)
    {
        AudioManager.instance.onTouchSound();
        MyClubId = myClubId;

        getParameters = getParam;
        setParameters = setParam;

        purchasedPack = economy;
        ItemPurchasedCallback = callback;

        // && binds tighter than ||, so Free goods, and Coin or Medal goods priced 0, are bought
        // silently. A Coin good priced 50 uses msgBoxType instead.
        if (economy.sourceType == EconomyType.Free ||
            (economy.sourceType == EconomyType.Coin || economy.sourceType == EconomyType.Medal) && economy.price == 0)
        {
            messageBoxType = EconomyMessageBoxType.Silence;
        }
        else
        {
            messageBoxType = msgBoxType;
        }

        // When the balance is short, CheckPaidTemp shows its own dialog and nothing more happens
        // here.
        if (CheckPaidTemp(economy))
        {
            if (messageBoxType == EconomyMessageBoxType.Silence)
            {
                Buy(economy);
            }
            else
            {
                // Purchase shows the buy question, and any other non-silent type shows the upgrade
                // question.
                DialogBoxUI.Show(Localization.Get(messageBoxType == EconomyMessageBoxType.Purchase ? "BuyQuestion" : "UpgradeQuestion"),
                 DialogBoxButton.YesNo, (stat) =>
                {
                    if (stat)
                    {
                        Buy(economy);
                    }
                    else
                    {
                        // Declining clears all pending state, so a later BuyGood cannot pick up
                        // this economy or callback.
                        MyClubId = -1;

                        getParameters = null;
                        setParameters = null;
                        purchasedPack = null;

                        ItemPurchasedCallback = null;
                    }
                },
                    false);
            }
        }
    }



    /// <summary>
    /// Shows the loading panel before dispatch; it is hidden later by BuyGood's batch callback or
    /// by the cancel and balance-error paths.
    /// </summary>
    public void Buy(Economy economy)
    {
        LoaingPanel.Instance.ShowLoading();
        if (economy.sourceType == EconomyType.Store)
        {
            BuyFromMarket(economy.goodKey);
        }
        else
        {
            BuyFromServer(economy.goodKey);
        }
    }

    /// <summary>
    /// Returns true when the user can pay. Coin, Medal and VideoAds compare the matching balance
    /// with price, so 30 coins against a price of 50 fails, while Free and Store always pass. On
    /// failure it plays an error sound and offers to open the bank. Any unlisted source type
    /// returns false without a dialog.
    /// </summary>
    private bool CheckPaidTemp(Economy item)
    {
        if (item.sourceType == EconomyType.Coin)
        {
            if (PublicManager.Instance.Sources.Coin >= item.price)
            {
                return true;
            }
            AudioManager.instance.onPurchaseErrorSound();
            DialogBoxUI.Show(Localization.Get("NotEnoughFund"), DialogBoxButton.YesNo, (stat) =>
            {
                if (stat)
                {
                    SimpleContorller.Instance.ShowBank(EconomyType.Coin);
                }
                LoaingPanel.Instance.HideLoading();
            }, false);
        }
        else if (item.sourceType == EconomyType.Medal)
        {
            if (PublicManager.Instance.Sources.SkillPoint >= item.price)
            {
                return true;
            }
            AudioManager.instance.onPurchaseErrorSound();
            DialogBoxUI.Show(Localization.Get("NotEnoughSkill"), DialogBoxButton.OkCancel, (stat) =>
            {
                if (stat)
                {
                    SimpleContorller.Instance.ShowBank(EconomyType.Medal);
                }
                LoaingPanel.Instance.HideLoading();
            }, false);
        }
        else if (item.sourceType == EconomyType.VideoAds)
        {
            if (PublicManager.Instance.Sources.VideoAds >= item.price)
            {
                return true;
            }
            AudioManager.instance.onPurchaseErrorSound();
            DialogBoxUI.Show(Localization.Get("NotEnoughVideoAds"), DialogBoxButton.OkCancel, (stat) =>
            {
                if (stat)
                {
                    SimpleContorller.Instance.ShowBank(EconomyType.VideoAds);
                }
                LoaingPanel.Instance.HideLoading();
            }, false);
        }
        else if (item.sourceType == EconomyType.Free)
        {
            return true;
        }
        else if (item.sourceType == EconomyType.Store)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns true when the response has no parameter data, or when the data is accepted and
    /// applied locally. It returns false only when CheckResponse rejects the data.
    /// </summary>
    private bool UpdateParameters(GoodBuyResult response, IParameter[] setParameters)
    {
        if (response.data != null)
        {
            bool acceptChanges = ParameterHelper.Instance.CheckResponse(response.data);

            if (acceptChanges)
            {
                ParameterHelper.Instance.UpdateLocal(response.data, setParameters.ToDynList<IParameter>());
            }
            else
            {
                Debug.logger.Log("Some Parameters Not Updated!");
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// A cash value of -1 means the server sent none, and the local balance is kept. Destination is
    /// applied after source, so if both name the same balance, the destination value remains.
    /// </summary>
    private void UpdateSources(GoodBuyResult response, EconomyType sourceType, EconomyType destinationType)
    {
        if (sourceType == EconomyType.Coin && response.sourceCash != -1)
        {
            PublicManager.Instance.Sources.Coin = response.sourceCash;
        }
        else if (sourceType == EconomyType.Medal && response.sourceCash != -1)
        {
            PublicManager.Instance.Sources.SkillPoint = response.sourceCash;
        }
        else if (sourceType == EconomyType.VideoAds && response.sourceCash != -1)
        {
            PublicManager.Instance.Sources.VideoAds = (int)response.sourceCash;
        }

        if (destinationType == EconomyType.Coin && response.destinationCash != -1)
        {
            PublicManager.Instance.Sources.Coin = response.destinationCash;
        }
        else if (destinationType == EconomyType.Medal && response.destinationCash != -1)
        {
            PublicManager.Instance.Sources.SkillPoint = response.destinationCash;
        }
        else if (destinationType == EconomyType.VideoAds && response.destinationCash != -1)
        {
            PublicManager.Instance.Sources.VideoAds = (int)response.destinationCash;
        }
    }


    /// <summary>
    /// buyStatus is written by the buy response callback and read by the batch callback. The batch
    /// callback sees whatever value the buy callback left, which is false if the buy never
    /// succeeded.
    /// </summary>
    public void BuyGood(System.Action<bool> callBack = null)
    {
        bool buyStatus = false;

        RequestBundleClass rbc = new RequestBundleClass();

        RequestClass<GoodBuyResult> buyGoodReq = Singleton<VelroraKit>.Instance.BuyGood(
            purchasedPack.goodKey,
            (status, response, message, code) =>
            {
                if (status)
                {
                    AnalyticController.BuyGoodReport(purchasedPack);
                    // Balances are updated before parameters, and buyStatus reflects only whether
                    // the parameter data was accepted.
                    UpdateSources(response, purchasedPack.sourceType,purchasedPack.destinationType);
                    buyStatus = UpdateParameters(response, setParameters);

                    switch (response.GoodType)
                    {
                        case GoodType.Free:
                        case GoodType.Src2Src:
                        case GoodType.Jbin2Src:
                        case GoodType.Cafe2Src:
                            {

                                break;
                            }
                        case GoodType.Src2Param:
                        case GoodType.Jbin2Param:
                        case GoodType.Cafe2Param:
                        case GoodType.Src2SrcParam:

                            break;
                        case GoodType.Src2Evnt:
                        case GoodType.Jbin2Evnt:
                        case GoodType.Cafe2Evnt:
                            break;
                    }

                }

            }, setParameters, purchaseLog.purchaseToken, MyClubId, false, true);

        // With get parameters, the parameter request goes into the bundle and the buy request is
        // attached as its child only when that request succeeds. Without them, the buy request is
        // sent alone.
        if (getParameters != null && getParameters.Length != 0)
        {
            RequestClass<ParameterResponseClass[]> parameters = ParameterHelper.Instance.GetParameters(status =>
            {
                if (status)
                {
                    rbc.PutIntoChild(buyGoodReq);
                }
            }, -1, false, true, getParameters);
            rbc.Put(parameters);
        }
        else
        {
            rbc.Put(buyGoodReq);
        }

        // Runs when the bundle finishes and always hides the loading panel first.
        rbc.Callback = (status, requestBundleClass) =>
         {
             LoaingPanel.Instance.HideLoading();
             if (status)
             {
                 if (buyStatus)
                 {
                     OnItemPurchasedCallback(true);

                     if (callBack != null)
                     {
                         callBack(true);
                     }

                     // Silence shows no success message, so free or zero-priced buys finish
                     // quietly.
                     if (messageBoxType == EconomyMessageBoxType.Purchase)
                     {
                         DialogBoxUI.Show(Localization.Get("SuccessBuy"), DialogBoxButton.Ok, null, false);
                     }
                     else if (messageBoxType == EconomyMessageBoxType.Upgrade)
                     {
                         DialogBoxUI.Show(Localization.Get("SuccessUpgrade"), DialogBoxButton.Ok, null, false);
                     }
                 }
                 else
                 {
                     // The request succeeded but the parameters were rejected. The positive answer
                     // calls only callBack(false), and the other answer calls only the stored
                     // callback with false.
                     DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.OkCancel, questationStatus =>
                    {
                        if (questationStatus)
                        {
                            if (callBack != null)
                            {
                                callBack(false);
                            }
                        }
                        else
                        {
                            OnItemPurchasedCallback(false);
                        }
                    }, false);
                 }
             }
             else
             {

                 // The batch failed. The positive answer resends the bundle this callback
                 // received, and the other answer reports false to callBack only.
                 DialogBoxUI.Show(Localization.Get("HaveProblem"), DialogBoxButton.OkCancel, statButton =>
                    {
                        if (statButton)
                        {
                            ServerAccess.Instance.SendBatchRequest(requestBundleClass);
                        }
                        else
                        {
                            if (callBack != null)
                            {
                                callBack(false);
                            }
                        }
                    }, false);
             }
         };
        ServerAccess.Instance.SendBatchRequest(rbc);
    }


    /// <summary>
    /// Implemented per store; Buy calls it for Store-sourced goods.
    /// </summary>
    protected abstract void BuyFromMarket(string goodKey);

    protected abstract void BuyFromServer(string goodKey);


    public abstract bool IsStoreInitialized();
}
