/*
 * Shows or hides a loading overlay by switching its own GameObject on or off.
 */
using UnityEngine;
using DG.Tweening;
using Sirenix.OdinInspector;

public class LoaingPanel : MonoBehaviour
{
    
    private static LoaingPanel instance;

    /// <summary>
    /// Set only through this public setter, so a caller must assign it before other code uses
    /// Instance.
    /// </summary>
    public static LoaingPanel Instance
    {
        get { return instance; }
        set { instance = value; }
    }

    void Awake()
    {
    }


    [Button]
    public void ShowLoading()
    {
        gameObject.SetActive(true);
    }

    [Button]
    public void HideLoading()
    {
        gameObject.SetActive(false);
    }
}
