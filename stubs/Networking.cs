// Stand-in for UnityEngine.Networking: UnityWebRequest does a real HTTP request on a background task.
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequest : IDisposable
    {
        string url, method;
        HttpClient client;

        public DownloadHandler downloadHandler;
        /// <summary>
        /// Seconds; 0 waits without end.
        /// </summary>
        public int timeout;

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        /// <summary>
        /// True after a network error or an HTTP error status.
        /// </summary>
        public bool isError { get; private set; }

        public AsyncOperation Send()
        {
            return new AsyncOperation { task = Task.Run(async () =>
            {
                try
                {
                    client = new HttpClient { Timeout = timeout > 0 ? TimeSpan.FromSeconds(timeout) : Timeout.InfiniteTimeSpan };
                    using var response = await client.SendAsync(new HttpRequestMessage(new HttpMethod(method), url));
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                    isError = !response.IsSuccessStatusCode;
                }
                catch (Exception)
                {
                    isError = true;
                }
            }) };
        }

        /// <summary>
        /// Releases the connection.
        /// </summary>
        public void Dispose() => client?.Dispose();
    }
}
