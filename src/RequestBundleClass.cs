using System;
using System.Collections.Generic;

/// <summary>
/// Requests that ServerAccess.SendBatchRequest sends together. The child bundle (made on first use)
/// is sent only after every request here succeeded; requests may be put into it by the callbacks
/// of this bundle's requests. Callback gets whether this bundle and its child all succeeded. Sending
/// the same bundle again (a retry) sends only the requests that have not succeeded yet.
/// </summary>
public class RequestBundleClass
{
    public readonly List<IRequest> Requests = new List<IRequest>();
    public Action<bool, RequestBundleClass> Callback;

    private RequestBundleClass childRBC;

    public RequestBundleClass ChildRBC
    {
        get
        {
            if (childRBC == null)
            {
                childRBC = new RequestBundleClass();
            }
            return childRBC;
        }
    }

    /// <summary>True when a child bundle has been made and holds requests (directly or further down).</summary>
    public bool HasChild
    {
        get { return childRBC != null && (childRBC.Requests.Count > 0 || childRBC.HasChild); }
    }

    /// <summary>Adds a request once; null (a call that made no request) is ignored.</summary>
    public void Put(IRequest request)
    {
        if (request != null && !Requests.Contains(request))
        {
            Requests.Add(request);
        }
    }

    public void PutIntoChild(IRequest request)
    {
        ChildRBC.Put(request);
    }
}
