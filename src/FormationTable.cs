using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The grid of formation cards, one UIFormationRow per formation in id order.
/// </summary>
public class FormationTable : MonoBehaviour
{
    public UIGrid grid;
    public UIFormationRow rowPrefab;
    /// <summary>
    /// Given to every row, which asks it to redraw after a selection or purchase.
    /// </summary>
    public FormationsPanelContorller controller;
    public List<UIFormationRow> rows = new List<UIFormationRow>();

    /// <summary>
    /// Replaces all rows with one per formation.
    /// </summary>
    public void SetData(Dictionary<int, FormationData> formations)
    {
        NGUITools.DestroyChildren(grid.transform);
        rows.Clear();

        foreach (var formation in formations.OrderBy(x => x.Key))
        {
            UIFormationRow row = NGUITools.AddChild(grid.gameObject, rowPrefab.gameObject).GetComponent<UIFormationRow>();
            // The zero-padded id keeps the grid's name sort in id order.
            row.name = formation.Key.ToString("00") + "-Formation";
            row.controller = controller;
            row.SetData(formation.Value);
            row.gameObject.SetActive(true);
            rows.Add(row);
        }

        grid.Reposition();
    }

    /// <summary>
    /// Refreshes each card's selected, owned or buyable look and lays the grid out again.
    /// </summary>
    public void ReDraw()
    {
        foreach (var row in rows)
        {
            row.Redraw();
        }

        grid.Reposition();
    }
}
