/*
 * Builds a JSON list of store goods for the teams with ids 59 to 80 and writes it to teams.json in
 * a folder on the desktop, replacing any earlier file. Run first turns each priced team into one
 * good. It then loads each team's upgrade data through showRowUpgradeOfSelectedTeam and adds one
 * good per aim, force and time upgrade level. Both passes add to the same allUpdate list and use
 * the same rule that fits every key to eight characters.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

public class CreateJsonFromItems : MonoBehaviour
{
    public DatabaseGoodStruct databaseGoodStruct;

    /// <summary>
    /// Intermediate row pairing a raw good key with the title and price that are later copied into
    /// a DatabaseGoodStruct.
    /// </summary>
    public struct str{
        public string goodKey;
        public string title ;
        public int price ;
        public str(string _goodkey , string _title , int _price){
            goodKey = _goodkey ;
            title = _title ;
            price = _price ;
        }
    }

    public static void Run()
    {

        List<str> allUpdateString = new List<str>();
        List<DatabaseGoodStruct> allUpdate = new List<DatabaseGoodStruct>();

        // This fills TeamsList.Teams, and the query below reads that list, so this call must come
        // first.
        TeamsList.Intialize();

        var x1 = (from k in TeamsList.Teams
                  where k.id >= 59 && k.id <=80
                  select k).ToList();
        x1.ForEach(y   =>
        {
                // The list is reset for each team, so in this pass it holds only this team's
                // single row and the loop below runs once.
                allUpdateString = new List<str>();

                if (y.economy.price != 0)
                {
                    allUpdateString.Add(new str(y.economy.goodKey, " تیم " + Localization.Get(y.TeamName), y.economy.price));

                    for (int i = 0; i < allUpdateString.Count; i++)
                    {

                        var z = new DatabaseGoodStruct();
                        z.Title = allUpdateString[i].title;
                        z.Description = z.Title;

                        // Keys are forced to eight characters. A longer key keeps its last eight,
                        // so 'xyz12345678' becomes '12345678'.
                        if (allUpdateString[i].goodKey.Length > 8)
                        {
                            z.Key = allUpdateString[i].goodKey.Substring(allUpdateString[i].goodKey.Length - 8, 8);
                        }
                        else if (allUpdateString[i].goodKey.Length < 8)
                        {
                            // A shorter key is padded in the middle: the leading letters and the
                            // digits right after them are split and underscores fill the gap. For
                            // example, 'ab12' (4 chars) becomes 'ab' + '____' + '12' = 'ab____12'.
                            System.Text.RegularExpressions.Regex regex =
                                new System.Text.RegularExpressions.Regex("(?<Alpha>[a-zA-Z]*)(?<Numeric>[0-9]*)");

                            System.Text.RegularExpressions.Match match = regex.Match(allUpdateString[i].goodKey);

                            z.Key = match.Groups["Alpha"].Value + new string('_', 8 - allUpdateString[i].goodKey.Length) + match.Groups["Numeric"].Value;

                            Debug.Log(z.Key);
                        }
                        else
                        {
                            z.Key = allUpdateString[i].goodKey;
                        }
                        z.Priority = 1;
                        // Pricing follows the team's sourceType. A Store team gets Cash 0 and
                        // CashSourceId 1, a Coin team keeps its price with CashSourceId 1, and any
                        // other type keeps its price with CashSourceId 2.
                        z.Cash = y.economy.sourceType == EconomyType.Store ? 0 : allUpdateString[i].price;
                        z.ThumbImage = "/Content/home-2-bg-1-2.png ";
                        z.GameId = 1;
                        z.CreatorId = 1;
                        z.CreatedAt = Convert.ToDateTime("2017-07-17 00:00:00.000");
                        z.Status = 1;
                        z.CashSourceId = y.economy.sourceType == EconomyType.Coin || y.economy.sourceType == EconomyType.Store ? 1 : 2;


                        allUpdate.Add(z);
                    }

                }

        });

        x1.ForEach(y =>
        {

            // One deserialization per team; its aim, force and time groups drive the three loops
            // below, while dominanceUpdates is not read.
            UpgradableFeature<TeamClass, Economy> teamsUpdateItems =
                        CreateJsonFromItems.showRowUpgradeOfSelectedTeam(y);


            // This second pass lists each priced team row alongside its upgrades but converts only
            // the upgrades, so such teams appear once in allUpdate.
            allUpdateString = new List<str>();
            if (y.economy.price != 0)
            {
                allUpdateString.Add(new str(y.economy.goodKey, " تیم " + Localization.Get(y.TeamName), y.economy.price));
            }
            // Levels are numbered so the last one is 9: with 3 aim upgrades, j starts at 7 and
            // yields keys ending aim7, aim8 and aim9. The key reads j before the title's j++
            // advances it, so key and title carry the same number.
            int j = 10 - teamsUpdateItems.updates.aimUpdates.upgradableItem.Length;
            for (int i = 0; i < teamsUpdateItems.updates.aimUpdates.upgradableItem.Length; i++)
            {
                // The key drops 'tm' from the team key before adding the feature tag. The price
                // comes from each level's first economy, so every level needs at least one economy
                // entry.
                allUpdateString.Add(new str(y.economy.goodKey.Replace("tm", string.Empty) + "aim" + j, Localization.Get(y.TeamName) + " ارتقا نشانه " + (j++), teamsUpdateItems.updates.aimUpdates.upgradableItem[i].economies[0].price));
            }
            j = 10 - teamsUpdateItems.updates.forceUpdates.upgradableItem.Length;
            for (int i = 0; i < teamsUpdateItems.updates.forceUpdates.upgradableItem.Length; i++)
            {
                allUpdateString.Add(new str(y.economy.goodKey.Replace("tm", string.Empty) + "frc" + j, Localization.Get(y.TeamName) + " ارتقا قدرت " + (j++), teamsUpdateItems.updates.forceUpdates.upgradableItem[i].economies[0].price));
            }


            j = 10 - teamsUpdateItems.updates.timeUpdates.upgradableItem.Length;
            for (int i = 0; i < teamsUpdateItems.updates.timeUpdates.upgradableItem.Length; i++)
            {
                allUpdateString.Add(new str(y.economy.goodKey.Replace("tm", string.Empty) + "tme" + j, Localization.Get(y.TeamName) + " ارتقا زمان  " + (j++), teamsUpdateItems.updates.timeUpdates.upgradableItem[i].economies[0].price));
            }

            // Unlike the first pass, upgrade goods always take their own price and CashSourceId 2,
            // whatever the team's sourceType.
            for (int i = y.economy.price != 0 ? 1 : 0; i < allUpdateString.Count; i++)
                {

                    var z = new DatabaseGoodStruct();
                    z.Title = allUpdateString[i].title;
                    z.Description = z.Title;

                    if (allUpdateString[i].goodKey.Length > 8)
                    {
                        z.Key = allUpdateString[i].goodKey.Substring(allUpdateString[i].goodKey.Length - 8, 8);
                    }
                    else if (allUpdateString[i].goodKey.Length < 8)
                    {
                        System.Text.RegularExpressions.Regex regex =
                            new System.Text.RegularExpressions.Regex("(?<Alpha>[a-zA-Z]*)(?<Numeric>[0-9]*)");

                        System.Text.RegularExpressions.Match match = regex.Match(allUpdateString[i].goodKey);

                        z.Key = match.Groups["Alpha"].Value + new string('_', 8 - allUpdateString[i].goodKey.Length) + match.Groups["Numeric"].Value;

                        Debug.Log(z.Key);
                    }
                    else
                    {
                        z.Key = allUpdateString[i].goodKey;
                    }
                    z.Priority = 1;
                    z.Cash = allUpdateString[i].price;
                    z.ThumbImage = "/Content/home-2-bg-1-2.png ";
                    z.GameId = 1;
                    
                    z.CreatorId = 1;
                    z.CreatedAt = Convert.ToDateTime("2017-07-17 00:00:00.000");
                    z.Status = 1;
                    z.CashSourceId = 2;


                    allUpdate.Add(z);
                }
        });

        List<string> tList = new List<string>();

        x1.ForEach(x =>
        {
            if (x.economy.sourceType == EconomyType.Store)
            {
                tList.Add(x.TeamName);
            }
        });

        allUpdate.ForEach(x =>
        {
            if (x.CashSourceId == 2 && x.Title.Contains("تیم"))
            {
                tList.Add(x.Title);
            }
        });

        // Indented Json.NET output of every collected good; nullable fields that were never set,
        // such as Discount, are written as null.
        string aa = JsonConvert.SerializeObject(allUpdate, Newtonsoft.Json.Formatting.Indented);
        string docPath = Environment.GetFolderPath(Environment.SpecialFolder.Desktop) + "/Teams Update";

        // Creates the output folder on the first run so that the StreamWriter below does not fail
        // on a missing directory.
        if (!Directory.Exists(docPath))
        {
            Directory.CreateDirectory(docPath);
        }

        using (StreamWriter outputFile = new StreamWriter(docPath + "/teams.json"))
        {
            outputFile.Write(aa);
        }
        Debug.Log(TeamsList.Teams.Count);
    }


    /// <summary>
    /// Reads the text asset at TeamsUpdate/teamupdate.&lt;TeamName&gt;.update under Resources and
    /// deserializes it with Json.NET. If no such asset exists, Resources.Load returns null and
    /// reading .text throws a NullReferenceException.
    /// </summary>
    public static UpgradableFeature<TeamClass, Economy> showRowUpgradeOfSelectedTeam(TeamData selectedTeamData)
    {
        return JsonConvert.DeserializeObject<UpgradableFeature<TeamClass, Economy>>((Resources.Load("TeamsUpdate/teamupdate." + selectedTeamData.TeamName + ".update") as TextAsset).text);
    }

    /// <summary>
    /// One row of the goods table as written to JSON. Json.NET emits every public field under its
    /// own name, and fields Run never sets keep their defaults.
    /// </summary>
    public struct DatabaseGoodStruct
    {
        public string Title;
        public string Description;
        public string Key;
        public int Priority;
        public int Cash;
        public int? Discount;
        public DateTime? DiscountFrom;
        public DateTime? DiscountTo;
        public string ThumbImage;
        public int GameId;
        public int CreatorId;
        public DateTime CreatedAt;
        public int? UpdaterId;
        public DateTime? UpdatedAt;
        public int Status;
        public int CashSourceId;
        public int? DestinationSourceId;
        public int? DestinationCount;
    }

    public static UpgradableFeature<TeamClass, Economy> upgradableItems = null;
}
