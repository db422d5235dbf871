/*
 * Looks up staff and building textures by type name and grade letter. Each name maps to a
 * texture-name prefix, and the letter's position in a grade string gives the number appended to
 * it. Instance is set in Awake.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class StaffAndBuildingDB : MonoBehaviour
{
    public static StaffAndBuildingDB Instance = null;

    public Texture2D[] Staffs;
    public Texture2D[] buildings;

    public Texture2D GetStaff(System.Type StaffType, string level)
    {
        string textureName = string.Empty;
        switch (StaffType.Name)
        {

            case ("BodyBuildingTrainer"):
                textureName = "badansaz";
                break;
            case ("TransferManager"):
                textureName = "Naghl-";
                break;
            case ("AssistantCoach"):
                textureName = "KomakMorabi-";
                break;
            case ("CoachAcademy"):
                textureName = ("Academy-");
                break;
            case ("Doctor"):
                textureName = ("Med-");
                break;
            case ("Trainer"):
                textureName = ("Coach-");
                break;
        }
        // The grade number is the letter's position in "GFEDCBA" plus one, so "A" gives 7 and "G"
        // gives 1, and a letter not in the string gives 0. For example, Trainer at grade A looks
        // for "Coach-7".
        int index = "GFEDCBA".IndexOf(level) + 1;
        try
        {
            // An unknown type leaves the prefix empty. If no texture matches, First throws and
            // null is returned.
            return Staffs.First(o => o.name == textureName + index);
        }
        catch { return null; }

    }

    /// <summary>
    /// This table is static and built on first use, so every instance shares it; each value picks
    /// which grade string applies.
    /// </summary>
    static Dictionary<string,int> packageResources;

    public Texture2D GetBuilding(string textureName,string level)
    {
        
        int index = -1;
        if (textureName != null)
        {
            if (packageResources == null)
                packageResources = new Dictionary<string, int>
                {
                    {"Userstadium",0},
                    {"Hospital",1},
                    {"Managebuilding",1},
                    {"Rnd",1},
                    {"Trainingground",1},
                    {"Transferbuilding",1},
                    {"Transport",1},
                    {"Youthacademy",1},
                    {"Dressing",2},
                    {"Museum",2},
                    {"Parking",2},
                    {"Pitchgrass",2},
                    {"Restaurant",2},
                    {"Scoreboard",2},
                    {"Seat",2}
                };
            int index1;
            if (packageResources.TryGetValue(textureName,out index1))
            {
                // Group 0 uses seven grades (A is 7), group 1 uses three (A is 3) and group 2 uses
                // four (A is 4). An unknown name keeps index -1, so the lookup is for the name
                // followed by "-1".
                switch (index1)
                {
                    case 0:
                        index = "GFEDCBA".IndexOf(level) + 1;
                        break;
                    case 1:
                        index = "CBA".IndexOf(level) + 1;
                        break;
                    case 2:
                        index = "DCBA".IndexOf(level) + 1;
                        break;
                }
            }
        }
        // Unlike GetStaff there is no catch here, so a missing texture throws
        // InvalidOperationException.
        return buildings.First(o => o.name == textureName+index);
    }

    public Texture2D GetBuilding(System.Type BuildingType,string level)
    {
        // The first character is kept and the rest lowercased, so a type named UserStadium becomes
        // the key "Userstadium".
        return GetBuilding(BuildingType.Name[0] + BuildingType.Name.ToLower().Substring(1), level);
    }

    void Awake()
    {
        Instance = this;
    }
}
