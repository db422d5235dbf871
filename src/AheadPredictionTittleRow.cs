/*
 * Holds a fixed label and a changing label, each set directly from a caller-supplied string.
 */
using UnityEngine;

public class AheadPredictionTittleRow : MonoBehaviour
{
    public UILabel fixTitle, floatTitle;

    public void SetFixedTittles(string _fixTittle)
    {
        fixTitle.text = _fixTittle;
    }

    public void SetFloatTittles(string _floatTittle)
    {
        floatTitle.text = _floatTittle;
    }
}
