/*
 * Holds a fixed caption label and a changing value label, each assigned directly from a
 * caller-supplied string.
 */
using UnityEngine;

public class MostPredictionTextRow : MonoBehaviour
{
    public UILabel MostPredictionFix, MostPredictionFloat;

    public void SetFixedTittles(string _mostPredictionFix)
    {
        MostPredictionFix.text = _mostPredictionFix;
    }

    public void SetFloatTittles(string _mostPredictionFloat)
    {
        MostPredictionFloat.text = _mostPredictionFloat;
    }
}
