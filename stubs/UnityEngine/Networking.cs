// Stand-in for UnityEngine.Networking (UnityWebRequest, its upload/download handlers and async operation) and UnityEngine.WWW: real HTTP over HttpClient, finished on the main thread; GAME_SERVER redirects every request.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>The body a request sends.</summary>
    public class UploadHandler : IDisposable
    {
        internal byte[] payload;
        public byte[] data { get { return payload; } }
        public string contentType { get; set; }
        public void Dispose() { }
    }

    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { payload = data; }
    }

    /// <summary>Receives the reply's body once the request is done.</summary>
    public class DownloadHandler : IDisposable
    {
        internal byte[] received;
        public byte[] data { get { return received; } }
        public string text { get { return received == null ? null : Encoding.UTF8.GetString(received); } }
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    /// <summary>What SendWebRequest returns; a coroutine yielding it resumes once the request is done.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        public UnityWebRequest webRequest { get; private set; }
    }

    /// <summary>
    /// An HTTP request. SendWebRequest runs it on a thread-pool task (the player loop waits in real
    /// time meanwhile) and publishes the result on the main thread at the start of a later frame.
    /// error is null on success, else a transport message or "HTTP/1.1 code reason" for a status of
    /// 400 or more. GAME_SERVER (like http://127.0.0.1:5080) replaces scheme, host and port of the
    /// URL when the request is sent; url keeps the address given.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        static readonly HashSet<string> reserved = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "accept-charset", "access-control-request-headers", "access-control-request-method", "connection", "content-length", "date",
            "dnt", "expect", "host", "keep-alive", "origin", "referer", "te", "trailer", "transfer-encoding", "upgrade", "via", "x-unity-version"
        };

        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        UnityWebRequestAsyncOperation operation;
        CancellationTokenSource cancel;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string url) { return new UnityWebRequest(url, "GET") { downloadHandler = new DownloadHandlerBuffer() }; }

        public string url { get; set; }
        public string method { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        /// <summary>Seconds before the request is abandoned; 0 waits for ever.</summary>
        public int timeout { get; set; }
        public bool isDone { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError { get { return !isNetworkError && responseCode >= 400; } }

        /// <summary>Sets a header, replacing one of the same name; bad names or values throw ArgumentException, as in Unity.</summary>
        public void SetRequestHeader(string name, string value)
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent and its request headers cannot be altered");
            if (string.IsNullOrEmpty(name)) throw new ArgumentException("Cannot set a request header with a null or empty name");
            if (value == null) throw new ArgumentException("Cannot set a request header with a null value");
            foreach (char c in name)
                if (c <= ' ' || c >= 127 || "()<>@,;:\\\"/[]?={}".IndexOf(c) >= 0) throw new ArgumentException("Cannot set a request header with invalid characters in its name: " + name);
            foreach (char c in value)
                if ((c < ' ' && c != '\t') || c >= 127) throw new ArgumentException("Cannot set a request header with invalid characters in its value: " + name);
            if (reserved.Contains(name)) throw new ArgumentException("Cannot override system-specified headers: " + name);
            headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; cannot begin sending the request again");
            operation = new UnityWebRequestAsyncOperation(this);
            string failure;
            HttpRequestMessage message = BuildMessage(out failure);
            cancel = new CancellationTokenSource();
            if (timeout > 0) cancel.CancelAfter(TimeSpan.FromSeconds(timeout));
            CancellationToken token = cancel.Token;
            PlayerLoop.BeginRequest();
            Task.Run(async () =>
            {
                long code = 0;
                byte[] body = null;
                string reason = null;
                try
                {
                    if (message != null)
                    {
                        using (HttpResponseMessage response = await client.SendAsync(message, HttpCompletionOption.ResponseContentRead, token))
                        {
                            code = (long)response.StatusCode;
                            reason = response.ReasonPhrase;
                            body = await response.Content.ReadAsByteArrayAsync(token);
                        }
                    }
                }
                catch (OperationCanceledException) { failure = "Request timeout"; }
                catch (HttpRequestException e) { failure = Describe(e); }
                catch (Exception e) { failure = e.Message; }
                finally
                {
                    if (message != null) message.Dispose();
                }
                PlayerLoop.Post(() => Complete(code, reason, body, failure));
                PlayerLoop.EndRequest();
            });
            return operation;
        }

        /// <summary>Stops a request in flight: it is done at once with the error "Request aborted".</summary>
        public void Abort()
        {
            if (operation == null || isDone) return;
            cancel.Cancel();
            Complete(0, null, null, "Request aborted");
        }

        public void Dispose()
        {
            Abort();
            if (cancel != null) cancel.Dispose();
        }

        void Complete(long code, string reason, byte[] body, string failure)
        {
            if (isDone) return;
            isDone = true;
            isNetworkError = failure != null;
            responseCode = failure != null ? 0 : code;
            if (failure == null && body != null && downloadHandler != null) downloadHandler.received = body;
            error = failure ?? (code >= 400 ? "HTTP/1.1 " + code + " " + reason : null);
            operation.isDone = true;
        }

        HttpRequestMessage BuildMessage(out string failure)
        {
            failure = null;
            Uri uri;
            if (!Uri.TryCreate(Redirect(url), UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            {
                failure = "Malformed URL";
                return null;
            }
            var message = new HttpRequestMessage(new HttpMethod(string.IsNullOrEmpty(method) ? "GET" : method), uri);
            if (uploadHandler != null && uploadHandler.data != null) message.Content = new ByteArrayContent(uploadHandler.data);
            string contentType = null;
            foreach (KeyValuePair<string, string> header in headers)
            {
                if (string.Equals(header.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) contentType = header.Value;
                else if (!message.Headers.TryAddWithoutValidation(header.Key, header.Value) && message.Content != null)
                    message.Content.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            if (message.Content != null)
                message.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? uploadHandler.contentType ?? "application/octet-stream");
            return message;
        }

        /// <summary>The URL with GAME_SERVER's scheme, host and port, path and query kept; the URL itself without the setting.</summary>
        internal static string Redirect(string address)
        {
            string server = Environment.GetEnvironmentVariable("GAME_SERVER");
            Uri to, from;
            if (string.IsNullOrEmpty(server) || !Uri.TryCreate(server, UriKind.Absolute, out to) || !Uri.TryCreate(address, UriKind.Absolute, out from)) return address;
            return new UriBuilder(from) { Scheme = to.Scheme, Host = to.Host, Port = to.Port }.Uri.AbsoluteUri;
        }

        static string Describe(HttpRequestException e)
        {
            switch (e.HttpRequestError)
            {
                case HttpRequestError.NameResolutionError: return "Cannot resolve destination host";
                case HttpRequestError.ConnectionError: return "Cannot connect to destination host";
                case HttpRequestError.SecureConnectionError: return "Unable to complete SSL connection";
                default: return e.Message;
            }
        }
    }
}

namespace UnityEngine
{
    using UnityEngine.Networking;

    /// <summary>The old download API, on UnityWebRequest's path: it starts a GET at once; yield it to wait until it is done.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly UnityWebRequest request;

        public WWW(string url)
        {
            request = UnityWebRequest.Get(url);
            request.SendWebRequest();
        }

        public bool isDone { get { return request.isDone; } }
        public string error { get { return request.error; } }
        public override bool keepWaiting { get { return !request.isDone; } }

        /// <summary>A new texture of the downloaded image (the engine's 8x8 stand-in when it is no image).</summary>
        public Texture2D texture
        {
            get
            {
                var result = new Texture2D(8, 8);
                LoadImageIntoTexture(result);
                return result;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            if (request.downloadHandler.data != null) texture.LoadImage(request.downloadHandler.data);
        }

        public void Dispose() { request.Dispose(); }
    }
}
