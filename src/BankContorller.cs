/*
 * Fills the bank's coin and medal pages from PublicManager's bank data at Start. Each pack gets
 * its destination type before it reaches a BankItemRow, which keeps a reference back to this
 * controller. The top/down button switches pages by setting the centering component's default page
 * and running its SetDefaultPage coroutine, and it also rotates and moves the button and scales
 * the medal label. Start calls the toggle once to set the first page and button pose.
 */
using UIExtensions;
using UnityEngine;

public class BankContorller : MonoBehaviour
{
    public CenterOnChildsNewGrid CenterOnChild;

    public GameObject MoneyItem;
    public GameObject MedalItem;

    public Grid MoneyGrid;

    public Grid MedalsGrid;

    public Transform TopDownButton;

    public Transform MedalLable;
    
    public bool isInClub;

    /// <summary>
    /// These are the button's Y targets. They are set only in Start, so OnTopDownButton must not
    /// run before Start.
    /// </summary>
    private float topPos;
    private float downPos;

    public void OPenMoneyPanel()
    {
        CenterOnChild.defaultPageIndex = 0;
    }

    public void OPenMedalPanel()
    {
        CenterOnChild.defaultPageIndex = 1;
    }

    public void OnTopDownButton()
    {
        // Pages are told apart by name. If the money grid's parent is centered, the toggle moves
        // to page 1, the medals.
        if (CenterOnChild.centeredObject.name == MoneyGrid.transform.parent.name)
        {
            CenterOnChild.defaultPageIndex = 1;
            TopDownButton.localEulerAngles = new Vector3(0, 0, -90);
            MedalLable.localScale = Vector3.one;
            // MoveTowards with a step equal to the whole distance lands exactly on (0, downPos,
            // 0), so the button jumps there in one call.
            TopDownButton.localPosition = Vector3.MoveTowards(TopDownButton.localPosition,
                new Vector3(0, downPos, 0), Vector3.Distance(TopDownButton.localPosition, new Vector3(0, downPos, 0)));
        }
        else
        {
            CenterOnChild.defaultPageIndex = 0;
            TopDownButton.localEulerAngles = new Vector3(0, 0, 90);
            MedalLable.localScale = Vector3.one * 0.8f;
            TopDownButton.localPosition = Vector3.MoveTowards(TopDownButton.localPosition,
                new Vector3(0, topPos, 0), Vector3.Distance(TopDownButton.localPosition, new Vector3(0, topPos, 0)));
        }

        StartCoroutine(CenterOnChild.SetDefaultPage(false));
    }


    // Use this for initialization
    void Start()
    {
        if (isInClub)
        {
            topPos = 720;
            downPos = 360;
        }
        else
        {
            topPos = 660;
            downPos = 460;
        }

        for (int i = 0; i < PublicManager.Instance.BanksData.MedalsPacksData.Count; i++)
        {
            GameObject obj = NGUITools.AddChild(MedalsGrid.gameObject, MedalItem);
            PublicManager.Instance.BanksData.MedalsPacksData[i].economy.destinationType = EconomyType.Medal;
            obj.GetComponent<BankItemRow>().SetData(PublicManager.Instance.BanksData.MedalsPacksData[i]);
            obj.GetComponent<BankItemRow>().contoroller = this;
        }

        for (int i = 0; i < PublicManager.Instance.BanksData.MoneyPacksData.Count; i++)
        {
            GameObject obj = NGUITools.AddChild(MoneyGrid.gameObject, MoneyItem);
            PublicManager.Instance.BanksData.MoneyPacksData[i].economy.destinationType = EconomyType.Coin;
            obj.GetComponent<BankItemRow>().SetData(PublicManager.Instance.BanksData.MoneyPacksData[i]);
            obj.GetComponent<BankItemRow>().contoroller = this;
        }
        MoneyGrid.Reposition();
        MedalsGrid.Reposition();
        OnTopDownButton();
    }
}
