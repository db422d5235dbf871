/*
 * Fades a group of UI elements in and out with DOTween. show activates the scroll group and
 * pagination objects and fades the credit button plus each gathered child Image and Text to full
 * alpha. hide fades them to zero and then, after a delay, deactivates both objects and, unless
 * called from the credit button, sets the icon menu animator toward the main view. Start must run
 * before hide, since it creates the tween list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class SliderTutorial : MonoBehaviour {
    public static SliderTutorial instance;
    public GameObject horizentalScrollGroupGameObject;
    public GameObject pagianGameObject;

    public Image[] childrenImageComponent;
    public Text[] childrenTextComponent;

    /// <summary>
    /// Fades started by show and hide. show appends to this list, while hide stops and clears it
    /// before adding its own fades.
    /// </summary>
    public List<Tween> aboutFrameTween;

    /// <summary>
    /// The pending deactivation from the last hide. show kills it so that a hide still waiting
    /// cannot switch the groups off after they were shown again.
    /// </summary>
    private Tween hideCall;

    public Animator iconMenuAnimator;
    public Image creditButton;

    // Use this for initialization
    void Awake () {
        instance = this;
    }

    void Start () {
        aboutFrameTween = new List<Tween>();
        gameObject.SetActive(true);
        horizentalScrollGroupGameObject.SetActive(true);
        pagianGameObject.SetActive(true);
        // By default GetComponentsInChildren skips inactive objects, so the groups are switched on
        // first so that their Images and Texts are gathered.
        childrenImageComponent = transform.GetComponentsInChildren<Image>();
        childrenTextComponent = transform.GetComponentsInChildren<Text>();
        // The list is empty here, so this hide uses the full 1 s delay, and one second later its
        // callback also sets the AboutToMain flag.
        hide();
        horizentalScrollGroupGameObject.SetActive(false);
        pagianGameObject.SetActive(false);
    }

    public void hide(bool fromCreditButton = false)
    {
        var timeForHide = 1f;
        var fromIconMenu = false;

        if (aboutFrameTween.Count > 0)
        {
            // A first fade still running, or a first Image already at zero alpha, counts as coming
            // from the icon menu. That cuts the delay from 1 s to 0.1 s.
            if (aboutFrameTween[0].IsActive() || childrenImageComponent[0].color.a == 0)
            {
                fromIconMenu = true;
            }
        }

        aboutFrameTween.ForEach(x => { x.Kill(false); x.Rewind(true); });
        DOTween.Kill("aboutFrameTween");
        aboutFrameTween.Clear();

        aboutFrameTween.Add(creditButton.DOFade(0f, 1f).SetTarget("aboutFrameTween"));
        
        for (int i = 0; i< childrenImageComponent.Length; i++)
        {
            aboutFrameTween.Add(childrenImageComponent[i].DOFade(0, 1).SetTarget("aboutFrameTween"));
        }

        for (int i = 0; i < childrenTextComponent.Length; i++)
        {
            aboutFrameTween.Add(childrenTextComponent[i].DOFade(0, 1).SetTarget("aboutFrameTween"));
        }

        if (fromIconMenu) timeForHide = 0.1f;

        // The third argument makes the delay ignore Time.timeScale.
        hideCall = DOVirtual.DelayedCall(timeForHide, () => {
            horizentalScrollGroupGameObject.SetActive(false);
            pagianGameObject.SetActive(false);
            if (!fromCreditButton)
            {
                iconMenuAnimator.SetBool("AboutToMain", true);
                iconMenuAnimator.SetBool("MainToAbout", false);
            }
        }, true);
    }

    public void show()
    {
        if (hideCall != null) hideCall.Kill();
        horizentalScrollGroupGameObject.SetActive(true);
        pagianGameObject.SetActive(true);

        aboutFrameTween.Add(creditButton.DOFade(1f, 1f).SetTarget("aboutFrameTween"));

        for (int i = 0; i < childrenImageComponent.Length; i++)
        {
            aboutFrameTween.Add(childrenImageComponent[i].DOFade(1, 1).SetTarget("aboutFrameTween"));
        }

        for (int i = 0; i < childrenTextComponent.Length; i++)
        {
            aboutFrameTween.Add(childrenTextComponent[i].DOFade(1, 1).SetTarget("aboutFrameTween"));
        }
    }
}
