using UnityEngine;
using DG.Tweening;

/// <summary>
/// Draws a drag-aim arrow whose rotation, length, first-step scale and halo size follow a dragged
/// angle and length. The arrow can be shown live during a drag, or tweened toward a target angle
/// and length from the network or a bot.
/// </summary>
public class ArrowController : MonoBehaviour
{
    public GameObject Halo;
    public GameObject[] Dots;
    public Transform Arrow;
    public GameObject ArrowParent;
    public GameObject ArrowFirstStep;
    private float midScale;
    private float maxScale;
    private float maxFirstScale;

    public float arrowMaxScale;
    public float moveSpeed;
    public bool isTweenComplete;
    public float botAngleNoise = 30;
    private Tweener aa;
    void Awake()
    {
        isTweenComplete = true;
        maxFirstScale = 1.4f;
        midScale = 1.31f;

        // Example: with arrowMaxScale 70, maxScale is 0.09*20/10 + 1.31 = 1.49, and with
        // arrowMaxScale 60 it is 1.4.
        maxScale = (maxFirstScale - midScale) * (arrowMaxScale - 50) / 10 + midScale;
    }

    public void OnDragStart(Vector3 pos, int aimLevel)
    {
        Arrow.localScale = Vector2.zero;
        transform.position = pos;
        for (int i = 0; i < Dots.Length; i++)
        {
            Dots[i].gameObject.SetActive(i <= aimLevel);
        }
    }
    public void OnDraged(float angle , float scale)
    {
        // Below 1, the arrow keeps the zero scale that OnDragStart gave it.
        if (scale < 1f)
            return;
        Arrow.localScale = Vector2.one;

        ArrowParent.transform.eulerAngles = new Vector3(90, 0, (int)PublicManager.Instance.MySide == 0 ? angle - 180 : -angle);
        if (PublicManager.Instance.matchType != MatchType.Offline && !NetworkManager.Instance.PlayerTurn && !PublicManager.Instance.isBot)
        {
            ArrowParent.transform.eulerAngles = new Vector3(90, (int)PublicManager.Instance.MySide != 0 ?180 - angle : angle, 0);

        }

        // Under 60, scale 30 gives a first step of 0.7, a width of 55 and a halo of 1.1.
        if (scale < 60)
        {
            ArrowFirstStep.transform.localScale = (scale * 0.6f / 60 + 0.4f) * Vector3.one;
            Arrow.GetComponent<RectTransform>().sizeDelta = new Vector2((scale * 10 / 60) + 50, 37);
            Halo.transform.localScale = (scale * 0.6f / 60 + 0.8f) * Vector3.one;
        }
        else
        {
            ArrowFirstStep.transform.localScale = Vector3.one;
            Arrow.GetComponent<RectTransform>().sizeDelta = new Vector2(scale, 37);
            // At scale 60 this always gives 1.4, matching the lower branch, and it reaches
            // maxScale at arrowMaxScale.
            Halo.transform.localScale = ((maxScale - midScale) * (scale - 50) / (arrowMaxScale - 50) + midScale) * Vector3.one;
        }
    }

    public void OnDraged(Vector2 angleScale)
    {
        OnDraged(angleScale.x, angleScale.y);
    }
    public void MoveArrow(float angle, float scale)
    {
        isTweenComplete = false;
        if (NetworkManager.Instance.NewDestRecived)
            aa.Kill();
        // The tween starts from the current pose: the angle is read back from ArrowParent's Y
        // rotation, and the length is the arrow's width.
        Vector2 currentArrowData = new Vector2((int)PublicManager.Instance.MySide == 0 ? ArrowParent.transform.eulerAngles.y : angle < 180 ? 180 - ArrowParent.transform.eulerAngles.y : 540 - ArrowParent.transform.eulerAngles.y, Arrow.GetComponent<RectTransform>().sizeDelta.x);
       
        if (PublicManager.Instance.isBot)
        {
            // A bot starts up to botAngleNoise degrees off target, so its aim swings into place.
            currentArrowData = new Vector2(angle - (Random.Range(-botAngleNoise, botAngleNoise)), Arrow.GetComponent<RectTransform>().sizeDelta.x);
        }
        float diff = (Mathf.Abs((currentArrowData.x - angle) / 360) + Mathf.Abs((currentArrowData.y - scale) / arrowMaxScale)) / 2;

        // This is a 0.5-second tween that redraws the arrow on each step and clears NewDestRecived
        // when it finishes.
        aa = DOTween.To(() => currentArrowData, x => currentArrowData = x, new Vector2(angle, scale), 0.5f).OnUpdate(() =>
        {
            OnDraged(currentArrowData);

        }).OnComplete(() =>
        {
            NetworkManager.Instance.NewDestRecived = false;
            isTweenComplete = true;
        });
    }








}
