using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The formations panel. Its tables are filled with the formation list the first time it is
/// shown, and redrawn whenever the selected or owned formations change.
/// </summary>
public class FormationsPanelContorller : MonoBehaviour
{
    public List<FormationTable> tables = new List<FormationTable>();

    void OnEnable()
    {
        if (FormationsList.Formations == null) FormationsList.Intialize();
        foreach (var table in tables)
        {
            if (table.rows.Count == 0)
            {
                table.controller = this;
                table.SetData(FormationsList.Formations);
            }
        }

        ReDraw();
    }

    public void ReDraw()
    {
        foreach (var table in tables)
        {
            table.ReDraw();
        }
    }

    /// <summary>
    /// Redraws after the frame ends, once a purchase has updated the owned formations and the row
    /// sizes are in place, then re-enables the grids so NGUI lays them out again.
    /// </summary>
    public IEnumerator RepositionGrids()
    {
        yield return new WaitForEndOfFrame();
        ReDraw();
        foreach (var table in tables)
        {
            table.grid.enabled = true;
        }
    }
}
