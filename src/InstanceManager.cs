/*
 * A singleton MonoBehaviour whose Awake stores itself as Instance and starts a coroutine that
 * increments now about once per second, counting whole seconds from Awake.
 */
using System;
using UnityEngine;
using System.Collections;

public class InstanceManager : MonoBehaviour
{
    private static InstanceManager m_instance;
    public static InstanceManager Instance { get { return m_instance; } }
    [HideInInspector] public int now;

    private void Awake()
    {
        m_instance = this;
        StartCoroutine(Timer());
    }

    private IEnumerator Timer()
    {
        while (true)
        {
            now++;
            yield return new WaitForSeconds(1);
        }
    }

    public Action LoginComplete;
}
