using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Newtonsoft.Json;
using UnityEngine;

namespace TordeLix
{
    /// <summary>
    /// Builds one backend call fluently. The URL is the server's base (Market.mymarket.CoreBaseUrl or
    /// PredictionBaseUrl) or the absolute URL given, then the URL parts joined by "/". GET parameters
    /// and the page (pageindex, pagesize) go URL-encoded into the query string; POST parameters go
    /// into the JSON body that RequestClass writes from group 0, or from every group as a list. The
    /// method defaults to POST.
    /// </summary>
    public class RequestBuilder
    {
        public const int DefaultPageSize = 10;

        private readonly VelroraServer server;
        private readonly string absoluteUrl;
        private readonly List<string> urlParts = new List<string>();
        private readonly List<Dictionary<string, object>> parameters = new List<Dictionary<string, object>>();
        private Verb verb = Verb.POST;
        private bool paged;
        private int pageIndex;
        private int pageSize;

        public RequestBuilder(VelroraServer server)
        {
            this.server = server;
        }

        public RequestBuilder(string absoluteUrl)
        {
            this.absoluteUrl = absoluteUrl;
        }

        public RequestBuilder Method(Verb method)
        {
            verb = method;
            return this;
        }

        public RequestBuilder AddUrlPart(string part)
        {
            urlParts.Add(part);
            return this;
        }

        public RequestBuilder AddParam(string key, object value)
        {
            return AddParam(key, value, 0);
        }

        /// <summary>Sets key in parameter group groupIndex; a later value for the same key replaces the earlier.</summary>
        public RequestBuilder AddParam(string key, object value, int groupIndex)
        {
            while (parameters.Count <= groupIndex)
            {
                parameters.Add(new Dictionary<string, object>());
            }
            parameters[groupIndex][key] = value;
            return this;
        }

        public RequestBuilder Page(int page)
        {
            return Page(page, DefaultPageSize);
        }

        public RequestBuilder Page(int index, int size)
        {
            paged = true;
            pageIndex = index;
            pageSize = size;
            return this;
        }

        /// <summary>
        /// Makes the request with a snapshot of RequestHelper's headers (Core calls also get their
        /// own UniqueIdentify, kept across retries; an absolute URL gets the Core set without the
        /// token). On a reply the server marks successful, onSuccess runs first and then callback
        /// with true; any other end calls callback with false, the message and the code. autoFire
        /// sends it at once; otherwise a RequestBundleClass sends it.
        /// </summary>
        public RequestClass<T> Build<T>(bool autoFire, bool forceRetry, VelroraKit.VelroraGenericCallback<T> callback = null, Action<T> onSuccess = null, bool isListParameters = false)
        {
            if (parameters.Count == 0 && !isListParameters)
            {
                parameters.Add(new Dictionary<string, object>());
            }
            RequestClass<T> request = new RequestClass<T>(verb, BuildUrl(), parameters, BuildHeaders(), pageIndex, pageSize, isListParameters);
            request.forceRetry = forceRetry;
            request.reqCallback = new RequestCallback<T>
            {
                Success = (data, message, status) =>
                {
                    request.Value = data;
                    if (onSuccess != null)
                    {
                        try
                        {
                            onSuccess(data);
                        }
                        catch (Exception e)
                        {
                            Debug.LogException(e);
                        }
                    }
                    if (callback != null)
                    {
                        callback(true, data, message, status);
                    }
                },
                Error = (message, code) =>
                {
                    if (callback != null)
                    {
                        callback(false, default(T), message, code);
                    }
                }
            };
            if (autoFire)
            {
                request.Fire();
            }
            return request;
        }

        private string BuildUrl()
        {
            StringBuilder url = new StringBuilder(absoluteUrl ?? (server == VelroraServer.Prediction ? Market.mymarket.PredictionBaseUrl : Market.mymarket.CoreBaseUrl));
            foreach (string part in urlParts)
            {
                if (url.Length > 0 && url[url.Length - 1] != '/')
                {
                    url.Append('/');
                }
                url.Append(Uri.EscapeDataString(part ?? string.Empty));
            }
            List<KeyValuePair<string, object>> query = new List<KeyValuePair<string, object>>();
            if (verb == Verb.GET)
            {
                foreach (Dictionary<string, object> group in parameters)
                {
                    query.AddRange(group);
                }
            }
            if (paged)
            {
                AddPageParam(query, "pageindex", pageIndex);
                AddPageParam(query, "pagesize", pageSize);
            }
            char separator = url.ToString().Contains("?") ? '&' : '?';
            foreach (KeyValuePair<string, object> pair in query)
            {
                url.Append(separator).Append(Uri.EscapeDataString(pair.Key)).Append('=').Append(Uri.EscapeDataString(QueryValue(pair.Value)));
                separator = '&';
            }
            return url.ToString();
        }

        private static void AddPageParam(List<KeyValuePair<string, object>> query, string key, int value)
        {
            if (!query.Exists(p => string.Equals(p.Key, key, StringComparison.OrdinalIgnoreCase)))
            {
                query.Add(new KeyValuePair<string, object>(key, value));
            }
        }

        /// <summary>Text of a query value: booleans in lower case, numbers and enums (as numbers) invariant, other objects as JSON.</summary>
        private static string QueryValue(object value)
        {
            if (value == null)
            {
                return string.Empty;
            }
            if (value is string)
            {
                return (string)value;
            }
            if (value is bool)
            {
                return (bool)value ? "true" : "false";
            }
            if (value is Enum)
            {
                return Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture);
            }
            if (value is IFormattable)
            {
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            }
            return JsonConvert.SerializeObject(value);
        }

        private Dictionary<string, string> BuildHeaders()
        {
            RequestHelper helper = Singleton<RequestHelper>.Instance;
            if (helper != null && (helper.Headers == null || helper.PredictionHeaders == null))
            {
                helper.Init();
                helper.InitPredictionHeaders();
            }
            Dictionary<string, string> source = helper == null ? null : (absoluteUrl == null && server == VelroraServer.Prediction ? helper.PredictionHeaders : helper.Headers);
            Dictionary<string, string> headers = source == null ? new Dictionary<string, string>() : new Dictionary<string, string>(source);
            if (absoluteUrl != null)
            {
                headers.Remove("SecretKey");
            }
            else if (server == VelroraServer.Core)
            {
                headers["UniqueIdentify"] = Guid.NewGuid().ToString("N");
            }
            return headers;
        }
    }
}
