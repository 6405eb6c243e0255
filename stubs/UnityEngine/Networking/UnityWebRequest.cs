// Stands in for Unity's UnityWebRequest (UnityEngine.Networking). `file://` reads the file from disk, http(s) goes
// over HttpClient; both run on a background task. The task only queues what arrives (content length, chunks, the
// outcome); the main thread hands the queue to the download handler whenever the caller looks at the request
// (isDone, result, downloadedBytes, ...), so handler callbacks run on the main thread as in Unity.
// Env var PLAYER_HOSTS="host=http://127.0.0.1:8000,host2=..." (read per request) rewrites `scheme://host[:port]`
// of a request URL to the given base URL, so the hosts the code names reach stand-in servers on this machine.
// Post sends a WWWForm's url-encoded fields; a certificateHandler decides alone whether a server certificate is accepted.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        sealed class Outcome { public Result result; public string error; }

        readonly ConcurrentQueue<object> inbox = new ConcurrentQueue<object>();
        DownloadHandler handler;
        CancellationTokenSource cts;
        Task task;
        Result state = Result.InProgress;
        string errorText;
        bool done;
        ulong received;
        byte[] uploadData;
        string uploadType;

        public string url { get; set; }
        public string method { get; set; }
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get { Pump(); return handler; } set { handler = value; } }
        public CertificateHandler certificateHandler { get; set; }

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };

        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest(uri, "POST")
        { downloadHandler = new DownloadHandlerBuffer(), uploadData = formData.data, uploadType = formData.headers["Content-Type"] };

        public bool isDone { get { Pump(); return done; } }
        public Result result { get { Pump(); return state; } }
        public string error { get { Pump(); return errorText; } }
        public bool isNetworkError => result == Result.ConnectionError;
        public bool isHttpError => result == Result.ProtocolError;
        public ulong downloadedBytes { get { Pump(); return received; } }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (task != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its method cannot be called again");
            if (handler != null) handler.owner = this;
            cts = new CancellationTokenSource();
            if (timeout > 0) cts.CancelAfter(TimeSpan.FromSeconds(timeout));
            string target = url, verb = method;
            var token = cts.Token;
            var certificates = certificateHandler;
            task = Task.Run(() => Fetch(target, verb, certificates, token));
            return new UnityWebRequestAsyncOperation(this);
        }

        async Task Fetch(string target, string verb, CertificateHandler certificates, CancellationToken token)
        {
            var outcome = new Outcome { result = Result.Success };
            try
            {
                if (target.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    string path = LocalPath(target);
                    if (path == null) { outcome = new Outcome { result = Result.ConnectionError, error = "Cannot connect to destination host" }; }
                    else using (var file = File.OpenRead(path))
                    {
                        inbox.Enqueue((ulong)file.Length);
                        await Copy(file, token);
                    }
                }
                else
                {
                    HttpClient http = certificates == null ? client : new HttpClient(new SocketsHttpHandler { SslOptions = { RemoteCertificateValidationCallback =
                        (sender, certificate, chain, errors) => certificate != null && certificates.Validate(certificate.GetRawCertData()) } }) { Timeout = Timeout.InfiniteTimeSpan };
                    try { outcome = await Send(http, target, verb, token) ?? outcome; }
                    finally { if (http != client) http.Dispose(); }
                }
            }
            catch (OperationCanceledException) { outcome = new Outcome { result = Result.ConnectionError, error = "Request timeout" }; }
            catch (HttpRequestException e) when (e.InnerException is SocketException s && s.SocketErrorCode == SocketError.HostNotFound)
            { outcome = new Outcome { result = Result.ConnectionError, error = "Cannot resolve destination host" }; }
            catch (Exception) { outcome = new Outcome { result = Result.ConnectionError, error = "Cannot connect to destination host" }; }
            inbox.Enqueue(outcome);
        }

        async Task<Outcome> Send(HttpClient http, string target, string verb, CancellationToken token)
        {
            using (var message = new HttpRequestMessage(new HttpMethod(verb), MapUrl(target)))
            {
                if (uploadData != null)
                {
                    message.Content = new ByteArrayContent(uploadData);
                    message.Content.Headers.TryAddWithoutValidation("Content-Type", uploadType);
                }
                using (var response = await http.SendAsync(message, HttpCompletionOption.ResponseHeadersRead, token))
                {
                    if (response.Content.Headers.ContentLength is long length) inbox.Enqueue((ulong)length);
                    using (var body = await response.Content.ReadAsStreamAsync(token)) await Copy(body, token);
                    return response.IsSuccessStatusCode ? null
                        : new Outcome { result = Result.ProtocolError, error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase };
                }
            }
        }

        async Task Copy(Stream from, CancellationToken token)
        {
            var buffer = new byte[65536];
            int n;
            while ((n = await from.ReadAsync(buffer, 0, buffer.Length, token)) > 0)
            {
                var chunk = new byte[n];
                Buffer.BlockCopy(buffer, 0, chunk, 0, n);
                inbox.Enqueue(chunk);
            }
        }

        static string LocalPath(string fileUrl)
        {
            string path = fileUrl.Substring("file://".Length);
            if (path.StartsWith("localhost/", StringComparison.OrdinalIgnoreCase)) path = path.Substring("localhost".Length);
            if (File.Exists(path)) return path;
            path = Uri.UnescapeDataString(path);
            return File.Exists(path) ? path : null;
        }

        // Rewrites scheme://host[:port] by the PLAYER_HOSTS map; other URLs are returned unchanged.
        internal static string MapUrl(string address)
        {
            string hosts = Environment.GetEnvironmentVariable("PLAYER_HOSTS");
            if (string.IsNullOrEmpty(hosts) || !Uri.TryCreate(address, UriKind.Absolute, out Uri uri)) return address;
            foreach (string pair in hosts.Split(','))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0 && string.Equals(pair.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase))
                    return pair.Substring(eq + 1).Trim().TrimEnd('/') + uri.PathAndQuery;
            }
            return address;
        }

        // Main thread: hands what the background task received to the download handler.
        void Pump()
        {
            while (!done && inbox.TryDequeue(out object item))
            {
                if (item is byte[] chunk)
                {
                    received += (ulong)chunk.Length;
                    if (handler != null && !handler.Receive(chunk))
                    {
                        cts.Cancel();
                        Finish(Result.DataProcessingError, "Request aborted");
                    }
                }
                else if (item is ulong length) handler?.ContentLength(length);
                else if (item is Outcome outcome)
                {
                    string failure = outcome.result == Result.Success && handler != null ? handler.Complete() : null;
                    if (failure != null) Finish(Result.DataProcessingError, failure);
                    else Finish(outcome.result, outcome.error);
                }
            }
        }

        void Finish(Result outcome, string message)
        {
            state = outcome;
            errorText = message;
            done = true;
        }

        // Blocks until the background task has ended and everything is handed over (used by handlers that need the whole body).
        internal void WaitDone()
        {
            try { task?.Wait(); } catch (AggregateException) { }
            Pump();
        }

        internal bool WaitStep()
        {
            try { task?.Wait(TimeSpan.FromSeconds(Engine.FrameStep)); } catch (AggregateException) { }
            return isDone;
        }

        public void Dispose()
        {
            cts?.Cancel();
            handler?.Dispose();
            handler = null;
            certificateHandler?.Dispose();
            done = true;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; }
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }
        // A look at a pending request waits up to one frame step of real time for it, so the simulated clock does not
        // run ahead of the network (time-outs and waits after a request keep their real length).
        public override bool isDone { get { bool done = webRequest.isDone || webRequest.WaitStep(); if (done) Complete(); return done; } }
    }
}
