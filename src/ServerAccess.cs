using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scene singleton set in Awake that sends RequestBundleClass batches.
/// </summary>
public class ServerAccess : MonoBehaviour
{
    public static ServerAccess Instance;

    private void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Sends the bundle's requests that have not succeeded yet, all at once, and waits for them
    /// (and for any put into the bundle meanwhile); if all succeeded, does the same with the child
    /// bundle; then calls the bundle's Callback with the outcome.
    /// </summary>
    public void SendBatchRequest(RequestBundleClass rbc)
    {
        StartCoroutine(SendBundle(rbc, new bool[1]));
    }

    private IEnumerator SendBundle(RequestBundleClass rbc, bool[] result)
    {
        HashSet<IRequest> sent = new HashSet<IRequest>();
        List<Coroutine> running = new List<Coroutine>();
        while (true)
        {
            running.Clear();
            foreach (IRequest request in rbc.Requests.ToArray())
            {
                if (sent.Add(request) && !request.Succeeded)
                {
                    running.Add(request.Fire());
                }
            }
            if (running.Count == 0)
            {
                break;
            }
            foreach (Coroutine coroutine in running)
            {
                if (coroutine != null)
                {
                    yield return coroutine;
                }
            }
        }
        bool success = rbc.Requests.TrueForAll(r => r.Succeeded);
        if (success && rbc.HasChild)
        {
            bool[] childResult = new bool[1];
            yield return SendBundle(rbc.ChildRBC, childResult);
            success = childResult[0];
        }
        result[0] = success;
        if (rbc.Callback != null)
        {
            rbc.Callback(success, rbc);
        }
    }
}
