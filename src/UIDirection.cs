/*
 * On every enable, turns on left only when the localized "Language_Direction" value is "LTR", and
 * right for any other value.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIDirection : MonoBehaviour
{
    public GameObject left;
    public GameObject right;

    public void OnEnable()
    {
        left.SetActive(false);
        right.SetActive(false);

        if (Localization.Get("Language_Direction") == "LTR")
            left.SetActive(true);
        else right.SetActive(true);
    }
}
