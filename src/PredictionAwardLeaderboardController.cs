/*
 * Rebuilds the award tables for a prediction event from data. Each LeaderBoardTable becomes a
 * table instance titled from a localization key, and each of its award rows becomes a child row
 * loaded from Resources: left-to-right for English and Russian, right-to-left otherwise. Both
 * branches build the same rank and prize texts, with word order and spacing adjusted for
 * direction. The grid on the award table object is repositioned once at the end.
 */
using System.Collections.Generic;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.UI;


public class PredictionAwardLeaderboardController : MonoBehaviour
{
    public UICenterOnChild awardTable;
    public GameObject TablePrefab;

    public void DrawDynamicTables(string predictionEventTitle, List<LeaderBoardTable> _awardsTable)
    {
        // Clears any tables left by a previous call before drawing the new ones.
        NGUITools.DestroyChildren(awardTable.transform);


        for (var k = 0; k < _awardsTable.Count; k++)
        {
            var table = _awardsTable[k];
            var tableGameObject = NGUITools.AddChild(awardTable.gameObject, TablePrefab);
            tableGameObject.gameObject.SetActive(true);
            // The title key joins the event title and the table id, so title X with id 2 gives
            // X_Award2_Title.
            tableGameObject.GetComponent<DynamicTable>()
                .SetTable(Localization.Get(predictionEventTitle + "_Award" + table.Id + "_Title"));

            for (var i = 0; i < table.AwardsRows.Count; i++)
            {
                var row = table.AwardsRows[i];
                GameObject rowObj;

                if (Localization.language == "English" || Localization.language == "Russian")
                {
                    rowObj = NGUITools.AddChild(
                        tableGameObject.GetComponent<DynamicTable>().table.gameObject,
                        Resources.Load<GameObject>("Prefabs/Table/Award/LTRRow"));
                    var awardText = string.Empty;
                    // A start of -1 means end holds a localization key for the whole label;
                    // otherwise end has to parse as an integer, or int.Parse throws.
                    if (row.start == -1)
                    {
                        awardText = Localization.Get(row.end);
                    }
                    else
                    {
                        var intEnd = int.Parse(row.end);
                        // A single rank reads as its ordinal key plus Person, so start and end of
                        // 1 give Get(Person1) + Get(Person); a span such as 4 to 10 reads as
                        // Get(Persons) 4 - 10.
                        if (row.start == intEnd)
                        {
                            awardText = Localization.Get("Person" + row.start) + " " +
                                        Localization.Get("Person");
                        }
                        else
                        {
                            awardText = Localization.Get("Persons") + " " + row.start.ToString() + " - " +
                                        row.end;
                        }
                    }

                    var priceValue = -1;
                    var textValue = string.Empty;
                    // A numeric price is shown as an amount: CHARGE goes through the Charge format
                    // pattern, and other types get the localized type name as a suffix. A
                    // non-numeric price is itself used as a localization key.
                    if (int.TryParse(row.price, out priceValue))
                    {
                        if (row.type == PriceType.CHARGE)
                        {
                            textValue = string.Format(Localization.Get("Charge"), priceValue);
                        }
                        else
                        {
                            textValue = " " + row.price + Localization.Get(row.type.ToString());
                        }
                    }
                    else
                    {
                        textValue = Localization.Get(row.price);
                    }

                    rowObj.GetComponent<DynamicTableRow>().SetRow(awardText, textValue);
                }
                else
                {
                    rowObj = NGUITools.AddChild(
                        tableGameObject.GetComponent<DynamicTable>().table.gameObject,
                        Resources.Load<GameObject>("Prefabs/Table/Award/RTLRow"));
                    var awardText = string.Empty;
                    if (row.start == -1)
                    {
                        awardText = Localization.Get(row.end);
                    }
                    else
                    {
                        var intEnd = int.Parse(row.end);
                        if (row.start == intEnd)
                        {
                            // Right-to-left puts Person before the ordinal, and its range has no
                            // space between Persons and the start rank.
                            awardText = " " + Localization.Get("Person") + " " +
                                        Localization.Get("Person" + row.start);
                        }
                        else
                        {
                            awardText = " " + Localization.Get("Persons") + row.start.ToString() + " - " +
                                        row.end + " ";
                        }
                    }

                    var priceValue = -1;
                    var textValue = string.Empty;
                    if (int.TryParse(row.price, out priceValue))
                    {
                        if (row.type == PriceType.CHARGE)
                        {
                            textValue = string.Format(Localization.Get("Charge"), priceValue);
                        }
                        else
                        {
                            textValue = " " + row.price + Localization.Get(row.type.ToString());
                        }
                    }
                    else
                    {
                        textValue = Localization.Get(row.price);
                    }

                    rowObj.GetComponent<DynamicTableRow>().SetRow(awardText, textValue);
                }
            }
        }


        // Requires a UIGrid on the same object as awardTable.
        awardTable.GetComponent<UIGrid>().Reposition();
    }
}
