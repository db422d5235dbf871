using UnityEngine;

/// <summary>
/// Marks the ring sprite under a puck; Player finds it to tint the ring of each side.
/// </summary>
public class Rotate : MonoBehaviour
{
}
