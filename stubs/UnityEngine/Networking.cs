// Plain stand-in for the Unity engine (UnityEngine.Networking): real HTTP over HttpClient, awaited by coroutines.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using UnityEngine.Networking;

namespace UnityEngine
{
    // A coroutine that yields it resumes once isDone.
    public class AsyncOperation : YieldInstruction
    {
        internal volatile bool done;
        /// <summary>
        /// Only isDone is offered; Unity's AsyncOperation also has progress, priority and a
        /// completed event.
        /// </summary>
        public bool isDone => done;
    }
}

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        /// <summary>
        /// Empty, as is DownloadHandler.Dispose; Unity's handlers clean up their resources when
        /// disposed.
        /// </summary>
        public void Dispose() { }
    }

    public class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler : IDisposable
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
        public void Dispose() { }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    // Only subclassed; never consulted.
    public class CertificateHandler
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        readonly Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        CancellationTokenSource cancel;
        volatile bool aborted;

        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET") { downloadHandler = new DownloadHandlerBuffer() };
        public static UnityWebRequest PostWwwForm(string uri, string form) => new UnityWebRequest(uri, "POST")
        {
            uploadHandler = new UploadHandlerRaw(Encoding.UTF8.GetBytes(Uri.EscapeDataString(form ?? ""))) { contentType = "application/x-www-form-urlencoded" },
            downloadHandler = new DownloadHandlerBuffer()
        };

        public string url { get; set; }
        public string method { get; set; }
        // Seconds; 0 means none.
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public Result result { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public bool isDone { get; private set; }
        public bool isNetworkError => result == Result.ConnectionError || result == Result.DataProcessingError;

        public void SetRequestHeader(string name, string value) => headers[name] = value;

        // Sends at once (a GET may carry a body); the returned operation is done when the reply is in.
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            var msg = new HttpRequestMessage(new HttpMethod(method), url);
            if (uploadHandler?.data != null)
            {
                msg.Content = new ByteArrayContent(uploadHandler.data);
                msg.Content.Headers.TryAddWithoutValidation("Content-Type", uploadHandler.contentType ?? "application/octet-stream");
            }
            foreach (var h in headers)
                if (!msg.Headers.TryAddWithoutValidation(h.Key, h.Value) && msg.Content != null)
                {
                    msg.Content.Headers.Remove(h.Key);
                    msg.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            cancel = new CancellationTokenSource();
            if (timeout > 0) cancel.CancelAfter(timeout * 1000);
            result = Result.InProgress;
            Send(msg, op);
            return op;
        }

        async void Send(HttpRequestMessage msg, UnityWebRequestAsyncOperation op)
        {
            try
            {
                // Because of ConfigureAwait(false), the reply fields, isDone and op.done are
                // written on a thread-pool thread at any moment, whereas in Unity a request's
                // completion is seen on the main thread.
                using (var response = await client.SendAsync(msg, cancel.Token).ConfigureAwait(false))
                {
                    var body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                    responseCode = (long)response.StatusCode;
                    if (downloadHandler != null) downloadHandler.data = body;
                    if (responseCode >= 400)
                    {
                        result = Result.ProtocolError;
                        error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                    else result = Result.Success;
                }
            }
            catch (Exception e)
            {
                result = Result.ConnectionError;
                error = aborted ? "Request aborted" : cancel.IsCancellationRequested ? "Request timeout"
                      : e is HttpRequestException ? "Cannot connect to destination host" : e.GetBaseException().Message;
            }
            isDone = true;
            op.done = true;
        }

        // Aborts a request still in flight.
        public void Dispose()
        {
            if (!isDone && cancel != null) { aborted = true; cancel.Cancel(); }
            uploadHandler?.Dispose();
            downloadHandler?.Dispose();
        }
    }
}
