/*
 * Drives the leaderboard help prompt for the event at
 * PublicManager.Instance.VersionDataEventIndex. When enabled, it fills the rules label from
 * localization. DrawAwardPage builds one table per award table and one row per award row. The
 * tables sit in a paged strip whose UIScrollBar value moves about 1/count per page; AwardNextPage,
 * AwardPrevPage and OnScrollViewValueChanged show or hide the left and right arrows from that
 * value. RulesPage and AwardPage switch the outer pager between page 0 and page 1.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Leaderboard prompt controller.
/// </summary>
public class LeaderBoardPromptController : MonoBehaviour
{
    #region Parameters
    
    public UIPlayTween awardRulesActivator;
    public UICenterOnChild awardRulesCenterOnChild;
    public GameObject TablePrefab;
    /// <summary>
    /// awardLeftTable and awardRightTable serve as the left and right paging arrows and are only
    /// toggled on and off here.
    /// </summary>
    public GameObject awardLeftTable;
    public GameObject awardRightTable;
    /// <summary>
    /// Must carry the UIGrid, UIScrollBar and UICenterOnChildBase that the drawing and paging code
    /// fetch from it.
    /// </summary>
    public GameObject awardTable;
    public UILabel rules;


    #endregion

    #region Delegates

    public void ShowAwardRulesPrompt()
    {
        awardRulesActivator.Play(true);
    }

    #endregion

    #region Logic

    /// <summary>
    /// Restarts the text coroutine on every enable, so the rules text is refreshed each time the
    /// prompt appears.
    /// </summary>
    private void OnEnable()
    {
        StartCoroutine(drawText());
    }

    /// <summary>
    /// Waits until the end of the frame before writing the label. The localization key is the event
    /// Title plus "_Description". autoResizeBoxCollider is enabled afterwards so the collider
    /// follows the new text size.
    /// </summary>
    private IEnumerator drawText()
    {
        yield return new WaitForEndOfFrame();

        rules.text
            = Localization.Get(
                PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].Title +
                "_Description");

        rules.autoResizeBoxCollider = true;
    }

    /// <summary>
    /// Starts SetDefaultPage as a coroutine owned by this component, so it stops if this object is
    /// deactivated mid-move.
    /// </summary>
    public void RulesPage()
    {
        awardRulesCenterOnChild.defaultPageIndex = 0;
        StartCoroutine(awardRulesCenterOnChild.SetDefaultPage(false));
    }

    public void AwardPage()
    {
        awardRulesCenterOnChild.defaultPageIndex = 1;
        StartCoroutine(awardRulesCenterOnChild.SetDefaultPage(false));
    }

    /// <summary>
    /// Draws the award page; the right arrow is shown only when there is more than one award table.
    /// </summary>
    public void DrawAwardPage()
    {
        if (PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count
            > 1)
        {
            awardLeftTable.SetActive(false);
            awardRightTable.SetActive(true);
        }
        else
        {
            awardLeftTable.SetActive(false);
            awardRightTable.SetActive(false);
        }

        // Old tables are destroyed first, so calling DrawAwardPage again rebuilds the strip
        // instead of appending duplicate tables.
        NGUITools.DestroyChildren(awardTable.transform);
        for (int awardTableIndex = 0; awardTableIndex < PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count; awardTableIndex++)
        {
            LeaderBoardTable table = PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable[awardTableIndex];
            GameObject tableGO = NGUITools.AddChild(awardTable.gameObject, TablePrefab);
            tableGO.SetActive(true);
            // Each table title key is the event Title plus "_Award", the table Id and "_Title".
            tableGO.GetComponent<DynamicTable>().SetTable(
                Localization.Get(PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].Title + "_Award" + table.Id + "_Title"));

            for (int rowIndex = 0; rowIndex < table.AwardsRows.Count; rowIndex++)
            {
                LeaderBoardAwardRow row = table.AwardsRows[rowIndex];
                GameObject rowGameObject;
                // Only English and Russian use the left-to-right row prefab. Every other language
                // gets RTLRow, and the two branches also order and space their text differently.
                if (Localization.language == "English" || Localization.language == "Russian")
                {
                    rowGameObject =
                        NGUITools.AddChild(
                            tableGO.GetComponent<DynamicTable>().table.gameObject,
                            Resources.Load<GameObject>("Prefabs/Table/Award/LTRRow"));

                    string lb = string.Empty;
                    // A start of -1 marks a row whose end field is itself a localization key.
                    // Otherwise end must parse as an int, or int.Parse throws FormatException.
                    if (row.start == -1)
                    {
                        lb = Localization.Get(row.end);
                    }
                    else
                    {
                        int end = int.Parse(row.end);
                        // For example, start 3 with end "3" gives Get("Person3") + " " +
                        // Get("Person"). Start 4 with end "10" gives Get("Persons") + " 4 - 10".
                        if (row.start == end)
                        {
                            lb = Localization.Get("Person" + row.start) + " " + Localization.Get("Person");
                        }
                        else
                        {
                            lb = Localization.Get("Persons") + " " + row.start.ToString() + " - " + row.end;
                        }
                    }

                    int value = -1;
                    string rb = string.Empty;
                    // A numeric price is an amount. CHARGE rows pass it into the localized
                    // "Charge" format; other types append a space and the localized type name. A
                    // non-numeric price is used directly as a localization key.
                    if (int.TryParse(row.price, out value))
                    {
                        if (row.type == PriceType.CHARGE)
                        {
                            rb = string.Format(Localization.Get("Charge"), value);
                        }
                        else
                        {
                            rb = row.price + " " + Localization.Get(row.type.ToString());
                        }
                    }
                    else
                    {
                        rb = Localization.Get(row.price);
                    }

                    rowGameObject.GetComponent<DynamicTableRow>().SetRow(lb, rb);

                }
                else
                {
                    rowGameObject =
                        NGUITools.AddChild(
                            tableGO.GetComponent<DynamicTable>().table.gameObject,
                            Resources.Load<GameObject>("Prefabs/Table/Award/RTLRow"));
                    
                    string lb = string.Empty;
                    if (row.start == -1)
                    {
                        lb = Localization.Get(row.end);
                    }
                    else
                    {
                        int end = int.Parse(row.end);
                        // Mirrored order: a single rank 3 gives " " + Get("Person") + " " +
                        // Get("Person3"). A range puts no space between Get("Persons") and the
                        // start, and adds a trailing space after the end.
                        if (row.start == end)
                        {
                            lb = " " + Localization.Get("Person") + " " + Localization.Get("Person" + row.start);
                        }
                        else
                        {
                            lb =
                                " " + Localization.Get("Persons") + row.start.ToString() + " - " + row.end + " ";
                        }
                    }

                    int value = -1;
                    string rb = string.Empty;
                    if (int.TryParse(row.price, out value))
                    {
                        if (row.type == PriceType.CHARGE)
                        {
                            rb = string.Format(Localization.Get("Charge"), value);
                        }
                        else
                        {
                            // Here the amount has a leading space and no space before the type
                            // name, the reverse of the LTR spacing.
                            rb = " " + row.price + Localization.Get(row.type.ToString());
                        }
                    }
                    else
                    {
                        rb = Localization.Get(row.price);
                    }

                    rowGameObject.GetComponent<DynamicTableRow>().SetRow(lb, rb);

                }
            }
        }

        // Adds a UIWidget only when the strip lacks one, then lets UIGrid lay out the freshly
        // added tables.
        if (awardTable.GetComponent<UIWidget>() == null)
        {
            awardTable.AddComponent<UIWidget>();
        }
        awardTable.GetComponent<UIGrid>().Reposition();
    }

    public void AwardNextPage()
    {
        SimpleContorller.Instance.EnableBlocker();

        // Each step adds 1/count plus 0.01, for example 0.26 per press with 4 tables. Recenter
        // then centres the strip on a child table.
        awardTable.GetComponent<UIScrollBar>().value
            += (1F / PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count) + 0.01F;
        awardTable.GetComponent<UICenterOnChildBase>().Recenter();

        // The right arrow hides once the value passes 1 - 1/count + 0.01, for example 0.76 with 4
        // tables.
        if (awardTable.GetComponent<UIScrollBar>().value
            >= 1F - (1F / PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count) + 0.01F)
        {
            awardRightTable.SetActive(false);
        }

        // A forward step always leaves an earlier table behind, so the left arrow is shown without
        // a check.
        awardLeftTable.SetActive(true);

        SimpleContorller.Instance.DisableBlocker2();
    }

    /// <summary>
    /// Hides both arrows, then shows each by its own threshold. With 4 tables, the right arrow
    /// stays up to 0.76 and the left appears from 0.24, so both show in between. With 2 tables,
    /// both show only from 0.49 to 0.51. A count of zero gives float infinity from 1F/0 rather than
    /// an exception.
    /// </summary>
    public void OnScrollViewValueChanged()
    {
        awardLeftTable.SetActive(false);
        awardRightTable.SetActive(false);

        if (awardTable.GetComponent<UIScrollBar>().value
            <= 1F - ((1F / PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count)) + 0.01F)
        {
            awardRightTable.SetActive(true);
        }
        if (awardTable.GetComponent<UIScrollBar>().value
           >= ((1F / PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count)) - 0.01F)
        {
            awardLeftTable.SetActive(true);
        }
    }

    /// <summary>
    /// Moves to the previous award page.
    /// </summary>
    public void AwardPrevPage()
    {
        SimpleContorller.Instance.EnableBlocker();

        // Steps back by exactly 1/count, without the 0.01 that AwardNextPage adds. With 4 tables,
        // 0.25 drops to 0, which is below 0.24 and hides the left arrow.
        awardTable.GetComponent<UIScrollBar>().value
            -= (1F / PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count);
        awardTable.GetComponent<UICenterOnChildBase>().Recenter();

        if (awardTable.GetComponent<UIScrollBar>().value
            < ((1F / PublicManager.Instance.eventManager.events[PublicManager.Instance.VersionDataEventIndex].extra.awardsTable.Count)) - 0.01F)
        {
            awardLeftTable.SetActive(false);
        }

        // Moving back always leaves a later table ahead, so the right arrow is shown without a
        // check.
        awardRightTable.SetActive(true);

        SimpleContorller.Instance.DisableBlocker2();
    }

    #endregion
}
