/*
 * Gives global access to one pucksLibrary component, found in the scene or created on demand, and
 * exposes its list of team sprites.
 */
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class pucksLibrary : MonoBehaviour
{
    private static pucksLibrary instance;

    public static pucksLibrary Instance
    {
        get
        {
            // Unity's null check also treats a destroyed instance as null, which triggers a fresh
            // lookup.
            if (instance == null)
            {
                instance = FindObjectOfType<pucksLibrary>();
                if (instance == null)
                {
                    instance = new GameObject("pucksLibrary").AddComponent<pucksLibrary>();
                }
            }

            return instance;
        }
    }

    [SerializeField] public List<Sprite> teams;
}
