/*
 * Records where each given player currently stands, one SerializableVector3 per player in array
 * order, so the formation can be serialized.
 */
using System;
using UnityEngine;
[Serializable]
public class Formation
{
    public SerializableVector3[] position;
    public Formation()
    {

    }

    public Formation(Player[] players)
    {
        position = new SerializableVector3[players.Length];
        for (int i = 0; i < players.Length; i++)
        {
            position[i] = players[i].transform.position;
        }
    }
}
