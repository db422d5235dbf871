/*
 * Serializable x, y, z vector that BinaryFormatter can pack into event payloads, with implicit
 * conversions to and from Vector3 that copy the three components.
 */
using System;
using UnityEngine;

[Serializable]
public struct SerializableVector3
{
    public float x;
    public float y;
    public float z;

    public SerializableVector3(float rX, float rY, float rZ)
    {
        x = rX;
        y = rY;
        z = rZ;
    }

    public override string ToString()
    {
        return string.Format("[{0}, {1}, {2}]", x, y, z);
    }

    public Vector3 GetPosition()
    {
        return new Vector3(x, y, z);
    }

    public Vector3 GetFormationPosition()
    {
        // Remaps axes: z is shifted by 1.58 and halved into x, x is scaled by 0.3 into y, and y
        // becomes z. Example: (2, 5, 0.42) gives (1.0, 0.6, 5).
        return new Vector3((1.58f + z) * 0.5f, x * 0.3f, y);
    }

    public static implicit operator Vector3(SerializableVector3 rValue)
    {
        return new Vector3(rValue.x, rValue.y, rValue.z);
    }

    public static implicit operator SerializableVector3(Vector3 rValue)
    {
        return new SerializableVector3(rValue.x, rValue.y, rValue.z);
    }
}
