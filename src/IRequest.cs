using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// One backend call: what RequestClass&lt;T&gt; builds and answers, and Send, the coroutine that
/// sends it. A try that outlives timeOut (game time, unscaled) is aborted and marked httpError. With
/// forceRetry a try that fails on the network, times out or gets a 5xx is sent again, up to MaxTries
/// in all, after a pause that grows with each try; then SetResponse reports the last try, so the
/// callback always gets exactly one answer.
/// </summary>
public abstract class IRequest
{
    public const int MaxTries = 3;
    public const float RetryPause = 1f;

    public UnityWebRequest request;
    public Dictionary<string, string> headers;
    public List<Dictionary<string, object>> parameters;
    public string url;
    public Verb httpVerb;
    public float timeOut;
    public int PageSize;
    public int PageIndex;
    public float timer;
    public bool httpError;
    public bool isListParameters;
    /// <summary>True after a reply that failed or did not parse; false once a 200 reply parsed.</summary>
    public bool retryState;
    public bool isDone;
    public bool forceRetry;
    public long reqElapsedMilliseconds;
    /// <summary>A slower reply is still used but reported to analytics as a delay.</summary>
    public long maxDelayTimeMilliseconds = 5000;

    private bool sending;
    private static CoroutineAgent host;

    public abstract Type ReqType { get; }
    public abstract void SetRequest(Verb method);
    public abstract void SetResponse();

    /// <summary>Done, with a reply that parsed (the server's own status may still be an error).</summary>
    public bool Succeeded
    {
        get { return isDone && !httpError && !retryState; }
    }

    /// <summary>
    /// Starts Send on a hidden CoroutineAgent that outlives scene loads, so a call in flight still
    /// reaches its callback after the scene that made it is gone.
    /// </summary>
    public Coroutine Fire()
    {
        if (host == null)
        {
            GameObject go = new GameObject("[CoroutineAgent]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            host = go.AddComponent<CoroutineAgent>();
        }
        return host.StartCoroutine(Send());
    }

    /// <summary>
    /// Sends the request (again, if it was sent before) and ends once SetResponse has run. While a
    /// send is in progress another Send only waits for it.
    /// </summary>
    public IEnumerator Send()
    {
        if (sending)
        {
            while (sending)
            {
                yield return null;
            }
            yield break;
        }
        sending = true;
        isDone = false;
        try
        {
            for (int attempt = 1; ; attempt++)
            {
                UnityWebRequestAsyncOperation operation = StartTry();
                if (operation == null)
                {
                    httpError = true;
                    break;
                }
                while (!operation.isDone)
                {
                    yield return null;
                    timer += Time.unscaledDeltaTime;
                    if (!operation.isDone && timeOut > 0 && timer >= timeOut)
                    {
                        request.Abort();
                        httpError = true;
                    }
                }
                bool failed = httpError || request.isNetworkError || request.responseCode >= 500;
                if (!failed || !forceRetry || attempt >= MaxTries)
                {
                    break;
                }
                Debug.Log("Retry " + attempt + " of " + url + ": " + (httpError ? "timeout" : request.error));
                yield return new WaitForSecondsRealtime(RetryPause * attempt);
            }
            Respond();
        }
        finally
        {
            sending = false;
        }
    }

    private UnityWebRequestAsyncOperation StartTry()
    {
        try
        {
            if (request != null)
            {
                request.Dispose();
            }
            SetRequest(httpVerb);
            request.timeout = Mathf.CeilToInt(timeOut);
            timer = 0;
            httpError = false;
            retryState = false;
            return request.SendWebRequest();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            return null;
        }
    }

    private void Respond()
    {
        reqElapsedMilliseconds = (long)(timer * 1000);
        try
        {
            SetResponse();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
        isDone = true;
    }
}
