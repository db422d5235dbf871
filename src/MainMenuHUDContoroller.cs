/*
 * Keeps the main menu HUD labels for coins, medals, video ads, level and nickname in step with
 * PublicManager.Instance. OnEnable fills every label, or placeholders for users who are not
 * online. The three ValueChange methods either set a label directly or tween the shown number from
 * lastValueBeforePurchase to the new total while a sound plays. OnMoneyChanged and OnMeadlChanged
 * only forward a value to subscribers of the two events. The instance and the other static fields
 * are shared by every copy of the component.
 */
using UnityEngine;
using DG.Tweening;

public class MainMenuHUDContoroller : MonoBehaviour
{
    #region Delegate
    public delegate void OnMoneyValueEvent(object inputMoney, bool refresh);
    public delegate void OnMedalValueEvent(object inputMoney, bool refresh);
    #endregion

    #region UI Parameters
    public UILabel Money;
    public UILabel MoneySign;
    public UILabel MoneyPanelLabel;
    public UILabel Medal;
    public UILabel MedalSign;
    public UILabel MedalPanelLabel;
    public UILabel VideoAds;
    public UILabel videoAdsLabel;
    public UILabel level;
    public UISprite levelFiller;
    public UILabel UserNameLable;
    #endregion Parameters

    public event OnMoneyValueEvent onMoneyValueEvnet;
    public event OnMedalValueEvent onMedalValueEvnet;

    /// <summary>
    /// While true, the ValueChange methods skip the tween and write totals directly. Start resets
    /// it, and the medal and video ads direct paths also clear it.
    /// </summary>
    static bool firstRun = false;

    public static bool FirstRun
    {
        get { return MainMenuHUDContoroller.firstRun; }
        set { MainMenuHUDContoroller.firstRun = value; }
    }

    /// <summary>
    /// Start value of every count-up tween. All three tween methods read and write this one field,
    /// so each tween begins from the field's current value and leaves it at its target.
    /// </summary>
    public static long lastValueBeforePurchase;

    #region Methods

    /// <summary>
    /// The int is boxed into the object parameter, and nothing is raised when no handler is
    /// subscribed.
    /// </summary>
    public void OnMoneyChanged(int val, bool refreshUI)
    {
        if (onMoneyValueEvnet != null)
        {
            onMoneyValueEvnet(val, refreshUI);
        }
    }

    public void OnMeadlChanged(int val, bool refreshUI)
    {
        if (onMedalValueEvnet != null)
        {
            onMedalValueEvnet(val, refreshUI);
        }
    }

    #endregion Methods

    #region MonoBehaviour

    [HideInInspector]
    public static MainMenuHUDContoroller instance;
    /// <summary>
    /// Each Awake overwrites the static instance, so the most recently awakened HUD is the one
    /// reached through it.
    /// </summary>
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        MainMenuHUDContoroller.FirstRun = false;
    }

    void OnEnable()
    {
        string s = string.Empty;
        if (PublicManager.Instance.IsOnlineUser)
        {
            UserNameLable.text = PublicManager.Instance.ProfileData.Nickname;
            level.text = PublicManager.Instance.Parameters2.Level.LocalValue.ToString();
            levelFiller.fillAmount = PublicManager.Instance.GetLevelCounter();
            // GetHumanReadableNumber returns the shortened number and writes its unit suffix into
            // s through ref. The suffix goes to the separate sign label, while the panel label
            // gets the full value.
            Money.text = NumberFormatter.GetHumanReadableNumber(PublicManager.Instance.Sources.Coin, false, ref s);
            MoneySign.text = s;
            MoneyPanelLabel.text = PublicManager.Instance.Sources.Coin.ToString();
            Medal.text = NumberFormatter.GetHumanReadableNumber(PublicManager.Instance.Sources.SkillPoint, false, ref s);
            MedalSign.text = s;
            MedalPanelLabel.text = PublicManager.Instance.Sources.SkillPoint.ToString();
            VideoAds.text = PublicManager.Instance.Sources.VideoAds.ToString();
            videoAdsLabel.text = PublicManager.Instance.Sources.VideoAds.ToString();
        }
        else
        {
            UserNameLable.text = "---";
            level.text = "0";
            levelFiller.fillAmount = 0f;
            Money.text = string.Empty;
            MoneySign.text = string.Empty;
            MoneyPanelLabel.text = string.Empty;
            Medal.text = string.Empty;
            MedalSign.text = string.Empty;
            MedalPanelLabel.text = string.Empty;
            VideoAds.text = string.Empty;
            videoAdsLabel.text = string.Empty;
        }
    }
    #endregion MonoBehaviour

    #region OnMoneyDataChanged
    public void OnMoneyValueChange(bool refreshUI, bool isBuyByMoney = false)
    {
        string s = string.Empty;
        if (!refreshUI && !firstRun)
        {
            AudioManager.instance.onFundChangePlaySound();

            // Duration is the coin change divided by 10000, clamped to 0–2 seconds: +5000 animates
            // for 0.5 s and +30000 for 2 s. Each update rewrites both labels, and completion stops
            // the sound started above.
            DOTween.To(() => lastValueBeforePurchase, x => lastValueBeforePurchase = x,
                PublicManager.Instance.Sources.Coin,
                Mathf.Clamp(Mathf.Abs(PublicManager.Instance.Sources.Coin - lastValueBeforePurchase) / 10000f, 0f, 2f)).OnUpdate(() =>
            {
                MoneyPanelLabel.text = lastValueBeforePurchase.ToString();
                Money.text = NumberFormatter.GetHumanReadableNumber(lastValueBeforePurchase, false, ref s);
            }).OnComplete(() => AudioManager.instance.onFundChangeStopSound());
        }
        else
        {
            Money.text = NumberFormatter.GetHumanReadableNumber(PublicManager.Instance.Sources.Coin, false, ref s);
            MoneyPanelLabel.text = PublicManager.Instance.Sources.Coin.ToString();
        }
    }
    #endregion ******

    #region OnMedalDataChanged
    public void OnMedalValueChange(bool refreshUI, bool isBuyByMedal = false)
    {
        string s = string.Empty;
        if (!refreshUI && !firstRun)
        {
            AudioManager.instance.onFundChangePlaySound();

            // Medals divide by 50 instead, so a change of 25 takes 0.5 s and 100 or more takes 2
            // s.
            DOTween.To(() => lastValueBeforePurchase, x => lastValueBeforePurchase = x,
                PublicManager.Instance.Sources.SkillPoint,
                Mathf.Clamp(Mathf.Abs(PublicManager.Instance.Sources.SkillPoint - lastValueBeforePurchase) / 50f, 0f, 2f)).OnUpdate(() =>
            {
                MedalPanelLabel.text = lastValueBeforePurchase.ToString();
                Medal.text = NumberFormatter.GetHumanReadableNumber(lastValueBeforePurchase, false, ref s);
            }).OnComplete(() => AudioManager.instance.onFundChangeStopSound());
        }
        else
        {
            // A non-negative medal total on a direct refresh clears firstRun, so later changes
            // animate.
            if (PublicManager.Instance.Sources.SkillPoint >= 0)
            {
                MainMenuHUDContoroller.firstRun = false;
            }
            Medal.text = NumberFormatter.GetHumanReadableNumber(PublicManager.Instance.Sources.SkillPoint, false, ref s);
            MedalPanelLabel.text = PublicManager.Instance.Sources.SkillPoint.ToString();
        }
    }
    #endregion ******

    #region OnVideoAdsDataChanged
    public void OnVideoAdsValueChange(bool refreshUI, bool isBuyByMoney = false)
    {
        if (!refreshUI && !firstRun)
        {
            AudioManager.instance.onFundChangePlaySound();

            // Video ads use the raw difference as seconds: a change of 1 takes 1 s, and 2 or more
            // take 2 s.
            DOTween.To(() => lastValueBeforePurchase, x => lastValueBeforePurchase = x,
                PublicManager.Instance.Sources.VideoAds,
                        Mathf.Clamp(Mathf.Abs(PublicManager.Instance.Sources.VideoAds - lastValueBeforePurchase), 0f, 2f)).OnUpdate(() =>
                {
                    videoAdsLabel.text = lastValueBeforePurchase.ToString();
                    VideoAds.text = lastValueBeforePurchase.ToString();
                }).OnComplete(() => AudioManager.instance.onFundChangeStopSound());

        }
        else
        {
            if (PublicManager.Instance.Sources.VideoAds >= 0)
            {
                MainMenuHUDContoroller.firstRun = false;
            }
            VideoAds.text = PublicManager.Instance.Sources.VideoAds.ToString();
            videoAdsLabel.text = PublicManager.Instance.Sources.VideoAds.ToString();
        }
    }
    #endregion ******

    #region OnLevelValueChanged
    void OnLevelValueChange()
    {
        level.text = PublicManager.Instance.Parameters2.Level.LocalValue.ToString();
    }
    #endregion ******

    #region OnProfileDataChanged

    void OnProfileDataChanged()
    {
        // Uses getHumanReadableInt rather than GetHumanReadableNumber, so no suffix is written to
        // MoneySign here.
        Money.text = NumberFormatter.getHumanReadableInt(PublicManager.Instance.Sources.Coin);
    }
    #endregion ******
}
