// Stand-in for the Unity engine (UnityEngine.Networking): a web request sent with HttpClient; Post sends a form
// url-encoded. The operation is done when the answer (or the failure) is in.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class UnityWebRequest : IDisposable
    {
        public enum Result
        {
            InProgress,
            Success,
            ConnectionError,
            ProtocolError,
            DataProcessingError
        }

        static readonly List<Task> s_Pending = new List<Task>();
        byte[] _body;

        public string url { get; set; }
        public string method { get; set; }
        public Result result { get; private set; }
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isDone { get; private set; }
        public int timeout { get; set; }
        /// <summary>
        /// A request built with Unity's constructor has no download handler, but every request here
        /// starts with one.
        /// </summary>
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public CertificateHandler certificateHandler { get; set; }
        public bool disposeCertificateHandlerOnDispose { get; set; } = true;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, "POST") { _body = (formData ?? new WWWForm()).data };
        }

        /// <summary>
        /// The request runs on a thread-pool task, so isDone and result change off the main thread;
        /// Unity processes it in the engine and throws if a request is sent twice, which this stub
        /// does not check.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation op = new UnityWebRequestAsyncOperation { webRequest = this };
            Task task = Task.Run(async () =>
            {
                await Send();
                Thread.MemoryBarrier();
                isDone = true;
                op.Finish();
            });
            lock (s_Pending)
            {
                s_Pending.Add(task);
            }
            return op;
        }

        // Host: blocks until every request sent so far is done (so a run does not depend on the network's timing).
        public static void WaitAll()
        {
            Task[] tasks;
            lock (s_Pending)
            {
                tasks = s_Pending.ToArray();
                s_Pending.Clear();
            }
            Task.WaitAll(tasks);
        }

        async Task Send()
        {
            CertificateHandler certificates = certificateHandler;
            using HttpClientHandler handler = new HttpClientHandler();
            if (certificates != null)
            {
                handler.ServerCertificateCustomValidationCallback = (m, cert, chain, errors) => certificates.Validate(cert.GetRawCertData());
            }
            using HttpClient client = new HttpClient(handler);
            if (timeout > 0)
            {
                client.Timeout = TimeSpan.FromSeconds(timeout);
            }
            try
            {
                HttpRequestMessage request = new HttpRequestMessage(new HttpMethod(method), url);
                if (_body != null)
                {
                    request.Content = new ByteArrayContent(_body);
                    request.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/x-www-form-urlencoded");
                }
                using HttpResponseMessage response = await client.SendAsync(request);
                responseCode = (long)response.StatusCode;
                downloadHandler.data = await response.Content.ReadAsByteArrayAsync();
                if (responseCode >= 400)
                {
                    result = Result.ProtocolError;
                    error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
                else
                {
                    result = Result.Success;
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException || e is UriFormatException || e is InvalidOperationException)
            {
                result = Result.ConnectionError;
                error = e.Message;
            }
        }

        /// <summary>
        /// The download handler is left alone here; with Unity's default settings, disposing the
        /// request disposes it too.
        /// </summary>
        public void Dispose()
        {
            if (disposeCertificateHandlerOnDispose)
            {
                certificateHandler?.Dispose();
            }
        }
    }
}
