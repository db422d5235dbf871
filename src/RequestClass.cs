/*
 * Wraps one UnityWebRequest for a GET or POST call whose JSON reply is deserialized into
 * Response<T>. The constructor stores the verb, URL, parameters, headers, paging values and time
 * limit, then calls SetRequest to build the request, attach the POST body and copy the headers.
 * SetResponse runs once the request has finished. It marks the request done and reports failures
 * or slow replies to AnalyticController. It also sets retryState, then calls either Success or
 * Error on reqCallback, so reqCallback must be assigned before then.
 */
using TordeLix;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;

public class RequestClass<T> : IRequest
{
    /// <summary>
    /// Assigned only when a 200 reply is parsed in SetResponse; on other paths it keeps its earlier
    /// value.
    /// </summary>
    public Response<T> Response;
    public RequestCallback<T> reqCallback;

    /// <summary>
    /// The body and headers are fixed here at construction, so later changes to parameters or
    /// headers do not alter the sent request, though SetResponse rereads headers for analytics.
    /// </summary>
    public RequestClass(Verb method, string url, List<Dictionary<string, object>> parameters, Dictionary<string, string> headers, int page, int size, bool isListParameters, float timeOut = 20)
    {
        httpVerb = method;
        this.timeOut = timeOut;
        this.parameters = parameters;
        this.headers = headers;
        this.url = url;
        this.PageSize = size;
        this.PageIndex = page;
        this.timer = 0;
        httpError = false;
        this.isListParameters = isListParameters;
        // Called last because it reads url, parameters, headers and isListParameters, which must
        // already be set.
        SetRequest(method);
    }
    /// <summary>
    /// SetResponse compares this type with PlayerData to decide whether to rewrite the reply text
    /// before parsing.
    /// </summary>
    public override Type ReqType
    {
        get
        {
            return typeof(T);
        }
    }

    public override void SetRequest(Verb method)
    {
        switch (method)
        {
            case Verb.POST:
                request = new UnityWebRequest(url, "POST");
                // POST sends the BuildJson output as raw UTF-8, and the buffer download handler
                // keeps the reply readable as text in SetResponse.
                string json = BuildJson(parameters);
                byte[] bodyRaw = Encoding.UTF8.GetBytes(BuildJson(parameters));
                Debug.Log("<color=#gold>" + url + "</color>" + "\r\n" + " Body: " + "\r\n" + json);
                request.uploadHandler = new UploadHandlerRaw(bodyRaw);
                request.downloadHandler = new DownloadHandlerBuffer();
                break;
            case Verb.GET:
                request = UnityWebRequest.Get(url);
                Debug.Log("<color=#gold>" + url + "</color>" + "\r\n");
                break;
        }
        // Parentheses are stripped from every header value, e.g. "(abc)" becomes "abc". A header
        // that SetRequestHeader rejects is skipped, and the rest are still applied.
        if (headers != null)
        {
            foreach (var item in headers.Keys)
            {
                string value;
                if (headers.TryGetValue(item, out value))
                {
                    try
                    {
                        value = value.Replace("(", string.Empty);
                        value = value.Replace(")", string.Empty);
                        request.SetRequestHeader(item, value);
                    }
                    catch (Exception)
                    {

                    }
                }
            }
        }
    }

    public T Value { get; set; }

    public override void SetResponse()
    {
        isDone = true;
        // httpError already true on entry (logged as a timeout) reports the failure and asks for a
        // retry without reading any reply.
        if (httpError)
        {
            string securityToken = headers != null && headers.ContainsKey("SecretKey") ? headers["SecretKey"] : "No SecretKey";
            AnalyticController.SendHttpRequestFailed(request.url, httpVerb == Verb.POST ? JsonConvert.SerializeObject(parameters) : request.url, request.method, securityToken, reqElapsedMilliseconds, headers != null && headers.ContainsKey("UniqueIdentify") ? headers["UniqueIdentify"] : "It'sPredictionRequest");
            Debug.Log("Timeout");
            retryState = true;
        }
        else if (request.error != null)
        {
            // A transport error from UnityWebRequest is reported the same way and marked for
            // retry.
            httpError = true;
            Debug.Log(request.error);
            string securityToken = headers != null && headers.ContainsKey("SecretKey") ? headers["SecretKey"] : "No SecretKey";
            AnalyticController.SendHttpRequestFailed(request.url, httpVerb == Verb.POST ? JsonConvert.SerializeObject(parameters) : request.url, request.method, securityToken, reqElapsedMilliseconds, headers != null && headers.ContainsKey("UniqueIdentify") ? headers["UniqueIdentify"] : "It'sPredictionRequest");
            retryState = true;
        }
        else if (request.responseCode == 200)
        {
            // A reply slower than maxDelayTimeMilliseconds is reported as a delay but still parsed
            // normally.
            Debug.Log(request.downloadHandler.text + " | " + (long)((timer) * 1000));
            if (reqElapsedMilliseconds > maxDelayTimeMilliseconds)
            {
                string securityToken = headers != null && headers.ContainsKey("SecretKey") ? headers["SecretKey"] : "No SecretKey";
                AnalyticController.SendHttpRequestDelay(request.url, httpVerb == Verb.POST ? JsonConvert.SerializeObject(parameters) : request.url, request.method, securityToken, reqElapsedMilliseconds, headers != null && headers.ContainsKey("UniqueIdentify") ? headers["UniqueIdentify"] : "It'sPredictionRequest");
            }
            try
            {
                string resp = request.downloadHandler.text;
                // For PlayerData types, data arrives as an escaped JSON string, and these
                // replacements turn it into a nested object. For example,
                // "data":"{\"a\":1}","totalpage becomes "data":{"a":1},"totalpage. Every backslash
                // in the body is removed.
                if (typeof(PlayerData).IsAssignableFrom(ReqType))
                {
                    resp = resp.Replace("\\", String.Empty);
                    resp = resp.Replace("\"data\":\"", "\"data\":");
                    resp = resp.Replace("}\",\"totalpage", "},\"totalpage");
                }
                Debug.Log(resp);
                // Nulls and unknown members are ignored, so extra server fields do not make
                // parsing fail.
                Response = JsonConvert.DeserializeObject<Response<T>>(resp, new JsonSerializerSettings
                {
                    NullValueHandling = NullValueHandling.Ignore,
                    MissingMemberHandling = MissingMemberHandling.Ignore,
                });
                retryState = false;
            }
            catch (Exception e)
            {
                // A reply that cannot be parsed counts as an http error and is retried.
                httpError = true;
                retryState = true;
                Debug.Log("Catch error: | " + typeof(T) + " | " + e.Message);
            }
        }
        else
        {
            // Any status other than 200 without a transport error is treated as a server failure.
            httpError = true;
            retryState = true;
            Debug.Log("Server side error: " + request.error + " | " + request.downloadHandler.text);
        }

        // Errors of every kind reach the caller as "http error" with status -1. Otherwise
        // isSuccessfull on the parsed reply chooses between Success and Error.
        if (httpError)
        {
            reqCallback.Error.Invoke("http error", -1);
        }
        else if (Response.isSuccessfull())
        {
            reqCallback.Success(Response.data, Response.message, Response.status);
        }
        else
        {
            reqCallback.Error.Invoke(Response.message, Response.status);
        }

    }

    /// <summary>
    /// In list mode the whole list is sent as a JSON array. Otherwise only the first dictionary is
    /// sent as an object, e.g. [{"a":1}] gives {"a":1}, and an empty list throws.
    /// </summary>
    private string BuildJson(List<Dictionary<string, object>> parameters)
    {
        if (isListParameters)
            return JsonConvert.SerializeObject(parameters);

        return JsonConvert.SerializeObject(parameters[0]);
    }

}
