/*
 * Keeps the formation table keyed by int. Awake and Init fill it from FormationsList.Formations,
 * and GetFormation reads it during play. Inspector buttons load or save the table as JSON in
 * Resources, add a formation from Team1's current player positions, and show or overwrite a
 * formation by FormatinoName. The remaining methods send both teams to their positions or run
 * their reform coroutines. Instance finds the scene component lazily.
 */
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class FormationManager : MonoBehaviour
{

    public List<FormationData> formationsList;
    public FormationTable FormationDrawer;
    private static FormationManager instance;
    public delegate void OnReformFinishedDelegate();
    public OnReformFinishedDelegate OnReformFinished;
    public Team Team1;
    public Team Team2;
    public int Price;

    public Dictionary<int, FormationData> Formations = new Dictionary<int, FormationData>();
    public string FormatinoName = "1";
    public static FormationManager Instance
    {
        get
        {
            // The first component found is cached; the setter can replace it.
            if (instance == null)
            {
                instance = FindObjectOfType<FormationManager>();
            }
            return instance;
        }
        set
        {
            instance = value;
        }
    }

    void Awake()
    {
        Formations = FormationsList.Formations;
    }

    public void Init()
    {
        Formations = FormationsList.Formations;
    }

    [Sirenix.OdinInspector.Button]
    public void DrawFormations()
    {
        FormationDrawer.SetData(Formations);
    }

    [Sirenix.OdinInspector.Button]
    void LoadFormationsFile()
    {
        // This replaces the whole table with the contents of the "formation1" text asset.
        Formations = JsonConvert.DeserializeObject<Dictionary<int, FormationData>>((Resources.Load("formation1") as TextAsset).text);
    }

    [Sirenix.OdinInspector.Button]
    void SaveFormations()
    {
        // In the editor, dataPath is the project's Assets folder, so this overwrites the file
        // LoadFormationsFile reads.
        File.WriteAllText(Application.dataPath + "/Resources/formation1.txt", JsonConvert.SerializeObject(Formations));
    }

    [Sirenix.OdinInspector.Button]
    public void AddFormation()
    {
        FormationData a = new FormationData();
        a.form = new Formation();
        // The positions come from the first five Team1 players, keeping x and z and setting y to
        // 0.
        a.form.position = new SerializableVector3[5];
        for (int i = 0; i < 5; i++)
        {
            a.form.position[i] = new SerializableVector3();
            a.form.position[i].x = Team1.players[i].position.x;
            a.form.position[i].y = 0;
            a.form.position[i].z = Team1.players[i].position.z;
        }
        a.name = FormatinoName;
        a.economy.price = Price;
        // Uses the lowest key not yet taken.
        int key = 0;
        while (Formations.ContainsKey(key)) key++;
        Formations.Add(key,a);
    }

    [Sirenix.OdinInspector.Button]
    public void ShowForm()
    {
        FormationData a = null;

        // The first entry whose name matches wins, in dictionary enumeration order.
        foreach (var item in Formations)
        {
            if (item.Value.name == FormatinoName)
            {
                a = item.Value;
                break;
            }
        }

        if (a != null)
        {
            Team1.ShowPosition(a.form);
        }
    }

    [Sirenix.OdinInspector.Button]
    public void SaveThis()
    {
        // This looks up keys 0 to Count - 1, so it expects the keys to run contiguously from 0.
        for(int i=0;i< Formations.Count;i++)
        {
            if(Formations[i].name == FormatinoName)
            {
                for (int j = 0; j < 5; j++)
                {
                    Formations[i].form.position[j] = new SerializableVector3();
                    Formations[i].form.position[j].x = Team1.players[j].position.x;
                    Formations[i].form.position[j].y = 0;
                    Formations[i].form.position[j].z = Team1.players[j].position.z;
                }

                break;
            }
        }
        // The table is saved whether or not a name matched.
        SaveFormations();
    }

    public void Redraw()
    {
        FormationDrawer.ReDraw();
    }

    public void GoInPosTeams()
    {
        Team1.GoInPos();
        Team2.GoInPos();
    }

    public void ReformTeams()
    {
        // Every coroutine on this component is stopped first, so earlier reforms don't run
        // alongside the new ones.
        StopAllCoroutines();
        StartCoroutine(Team1.ReformTeam());
        StartCoroutine(Team2.ReformTeam());
    }

    public Formation GetFormation(int formationId)
    {
        // An unknown id throws KeyNotFoundException.
        return Formations[formationId].form;
    }
}
