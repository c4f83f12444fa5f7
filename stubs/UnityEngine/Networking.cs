// Stand-in for the Unity engine (no renderer): web requests over HttpClient.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; } = new byte[0];
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        // As in the engine, a request that failed on the network has no content to read.
        public static Texture2D GetContent(UnityWebRequest www) =>
            www.isNetworkError ? throw new InvalidOperationException(www.error) : Texture2D.Decode(www.downloadHandler.data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        static readonly List<Task> pending = new List<Task>();
        readonly HttpRequestMessage request;

        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public int timeout;
        public long responseCode { get; private set; }
        public string error { get; private set; }
        public bool isHttpError => responseCode >= 400;
        public bool isNetworkError { get; private set; }

        UnityWebRequest(string url)
        {
            request = new HttpRequestMessage(HttpMethod.Get, url);
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);
        public void SetRequestHeader(string name, string value) => request.Headers.TryAddWithoutValidation(name, value);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation();
            lock (pending) pending.Add(Task.Run(() => Send(op)));
            return op;
        }

        async Task Send(UnityWebRequestAsyncOperation op)
        {
            try
            {
                // With timeout left at 0, a request is cancelled after 30 seconds here, while
                // Unity applies no timeout when it is 0. A cancelled request ends as a network
                // error.
                using (var cts = new System.Threading.CancellationTokenSource(timeout > 0 ? timeout * 1000 : 30000))
                using (var response = await client.SendAsync(request, cts.Token))
                {
                    responseCode = (long)response.StatusCode;
                    downloadHandler.data = await response.Content.ReadAsByteArrayAsync(cts.Token);
                    if (isHttpError) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                isNetworkError = true;
                error = e.Message;
            }
            op.isDone = true;
        }

        // The frame loop waits here for the requests sent so far, so that a response is seen in the next frame
        // whatever the network's speed.
        internal static void WaitForPending()
        {
            Task[] tasks;
            lock (pending)
            {
                tasks = pending.ToArray();
                pending.Clear();
            }
            Task.WaitAll(tasks);
        }

        public void Dispose() => request.Dispose();
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            var www = UnityWebRequest.Get(uri);
            www.downloadHandler = new DownloadHandlerTexture();
            return www;
        }
    }
}
