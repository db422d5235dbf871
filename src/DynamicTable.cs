/*
 * Holds a table's caption label and grid; SetTable sets the caption text.
 */
using UnityEngine;

public class DynamicTable : MonoBehaviour
{
    public UILabel lable;
    public UIGrid table;

    public void SetTable(string tableLable)
    {
        lable.text = tableLable;
    }
}
