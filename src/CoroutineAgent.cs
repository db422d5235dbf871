using UnityEngine;

/// <summary>
/// Agent for coroutine.
/// </summary>
public class CoroutineAgent : MonoBehaviour
{
	
}
