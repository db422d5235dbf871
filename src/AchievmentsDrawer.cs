/*
 * Builds the achievement list by cloning the row template under the grid for each entry and
 * handing that entry to its AchievmetnRow. A null array adds no rows, and existing rows are never
 * removed.
 */
using UnityEngine;

public class AchievmentsDrawer : MonoBehaviour {


    public UIGrid Grid;
    public GameObject AchievmentTemplate;

    public void SetData(AchievmentData[] data)
    {
		if (data == null) return;

        foreach (AchievmentData row in data)
        {
            GameObject obj = NGUITools.AddChild(Grid.gameObject, AchievmentTemplate);
            obj.GetComponent<AchievmetnRow>().SetRow(row);
        }
    }
}
public class AchievmentData
{
    public string name;
    public bool isOpen;
    public string info;

    public AchievmentData(string _name, string _data, bool _isopen)
    {
        name = _name;
        info = _data;
        isOpen = _isopen;
    }
}
