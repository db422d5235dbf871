/*
 * Drives the versus screen shown while searching for an opponent. On enable it fills the player's
 * side, replays the side tweens from the start and lowers background music, which OnDisable
 * restores. OpponentDataRecived fills the opponent side and, when NetworkManager.Instance.IsTor is
 * false, runs the bank animation. That animation ends by showing the loading panel and starting
 * the match.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class MatchMakingController : MonoBehaviour
{
    public UITweener Home;
    public UITweener Away;

    public GameObject HomeData;
    public GameObject AwayData;

    public UI2DSprite TorvevanHomeAvatar;
	public UISprite HomeAvatar;
	
	public UILabel HomeID;
	public UILabel HomeLevel;
	public UILabel HomeEntery;

    public UI2DSprite TorvevanAwayAvatar;
    public UISprite AwayAvatar;
	
	public UILabel AwayID;
	public UILabel AwayLevel;
    public UILabel AwayEntery;

    public GameObject SearchObject;
	public UISprite BankSprite;
	public UILabel GiftLable;
    public GameObject BankBack;
	public GameObject BackButton;

    public UISprite Logo;

    /// <summary>
    /// Tweened from 0 to the match price by AnimateBank and reset on each enable, so the count
    /// starts over for every search.
    /// </summary>
    private int BankMoney = 0;

    void OnEnable()
    {
        GiftLable.text = string.Empty;
        HomeID.text = PublicManager.Instance.ProfileData.Nickname;
        // Under TorvevanMarket the avatar comes from a Flags sprite asset; otherwise it is a
        // sprite name in the atlas.
        if (Market.mymarket is TorvevanMarket)
        {
            HomeAvatar.gameObject.SetActive(false);
            TorvevanHomeAvatar.gameObject.SetActive(true);
            TorvevanHomeAvatar.sprite2D = Resources.Load<Sprite>("Flags/" + AvatarList.AvatarName[PublicManager.Instance.Parameters2.AvatarId.LocalValue]);
        }
        else
        {
            TorvevanHomeAvatar.gameObject.SetActive(false);
            HomeAvatar.gameObject.SetActive(true);
            HomeAvatar.spriteName = AvatarList.AvatarName[PublicManager.Instance.Parameters2.AvatarId.LocalValue];
        }
        HomeLevel.text = PublicManager.Instance.Parameters2.Level.LocalValue.ToString();
        // Both entry labels start at the full match price; AnimateBank counts them down.
        AwayEntery.text = HomeEntery.text = PublicManager.Instance.matchData.economy.price.ToString();
        StartCoroutine(StartAnimate());
		
		BankMoney = 0;
        if (AudioManager.instance.backgroundMusic != null)
        {
            AudioManager.instance.backgroundMusic.volume = 0.3f;
        }  

        Logo.gameObject.SetActive(Market.mymarket is TorvevanMarket);
    }

    void OnDisable()
    {
        if (AudioManager.instance.backgroundMusic != null)
        {
            AudioManager.instance.backgroundMusic.volume = 1;
        }
    }

    void Start()
    {
        
    }

    public void joinRoom()
    {
        // Hides the back button and swaps the searching sound for the opponent-found sound.
        BackButton.SetActive(false);
        AudioManager.instance.onStopMatchMakeSound();    
        AudioManager.instance.onMatchMakeFindedOponentSound(); 
    }

    public void CloseMatchMaking()
    {
    }

    public void OpponentDataRecived(OpponentDataClass opponentInfo)
    {
        AwayLevel.text = opponentInfo.Level.ToString();
        AwayID.text = opponentInfo.NickName;
        Debug.logger.Log(opponentInfo.AvatarId);
        if (Market.mymarket is TorvevanMarket)
        {
            AwayAvatar.gameObject.SetActive(false);
            TorvevanAwayAvatar.gameObject.SetActive(true);
            TorvevanAwayAvatar.sprite2D = Resources.Load<Sprite>("Flags/" + AvatarList.AvatarName[opponentInfo.AvatarId]);
        }
        else
        {
            TorvevanAwayAvatar.gameObject.SetActive(false);
            AwayAvatar.gameObject.SetActive(true);
            AwayAvatar.spriteName = AvatarList.AvatarName[opponentInfo.AvatarId];
        }

        HomeData.SetActive(true);
        AwayData.SetActive(true);
        SearchObject.SetActive(false);

        if (NetworkManager.Instance.IsTor)
        {
        }
        else
        {
            StartCoroutine(AnimateBank());

        }
    }
	
	IEnumerator AnimateBank()
	{
		// Pulses the bank sprite in 30 yoyo loops of 0.05 s. Its completion is not yielded, so the
		// pulse runs alongside the count below.
		BankSprite.transform.DOScale(1.05f,0.05f).SetLoops(30, LoopType.Yoyo).WaitForCompletion();
        AudioManager.instance.onFundChangePlaySound();
		// Counts BankMoney up to the price over 2 seconds. Each update shows the price minus
		// BankMoney on both entry labels and twice BankMoney as the gift.
		yield return DOTween.To(()=> BankMoney, x=> BankMoney = x, PublicManager.Instance.matchData.economy.price, 2).OnUpdate(() =>
			{
				AwayEntery.text = HomeEntery.text = (PublicManager.Instance.matchData.economy.price - BankMoney).ToString();
                GiftLable.text = (BankMoney * 2).ToString();
				if (BankMoney != 0)
				{
					// The sprite index is 5 minus price/BankMoney in integer division. With price
					// 100: BankMoney 25 gives icon 1, 50 gives 3, and 100 gives 4. The BankMoney
					// check above avoids dividing by zero on the first update.
					BankSprite.spriteName = "VS_strongbox_icon" + (5 - (PublicManager.Instance.matchData.economy.price / BankMoney));
                }
			}).WaitForCompletion();
        AudioManager.instance.onFundChangeStopSound();
        // After the count, the sprite is fixed at icon 5.
        BankSprite.spriteName = "VS_strongbox_icon" + 5;
		BankBack.SetActive(true);
        yield return new WaitForSeconds(1);
        // One second after the bank finishes, StartMatch shows the loading panel, waits another
        // second and calls PublicManager.StartMatch.
        StartCoroutine(StartMatch());
	}

    IEnumerator StartMatch()
    {
        LoaingPanel.Instance.ShowLoading();
        yield return new WaitForSeconds(1);
        PublicManager.Instance.StartMatch ();
    }
	
    /// <summary>
    /// Resets both side tweens to their start, then enables them after 0.3 s so they play from the
    /// beginning on every enable.
    /// </summary>
    IEnumerator StartAnimate()
    {
        Home.ResetToBeginning();
        Away.ResetToBeginning();
        yield return new WaitForSeconds(0.3f);
        Home.enabled = true;
        Away.enabled = true;
    }
}
