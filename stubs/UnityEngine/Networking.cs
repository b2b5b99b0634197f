// Stand-in for the Unity engine's UnityWebRequest: a real HTTP GET through HttpClient.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest
    {
        private static readonly HttpClient _client = new HttpClient();
        private readonly HttpRequestMessage _request;

        private UnityWebRequest(string url)
        {
            _request = new HttpRequestMessage(HttpMethod.Get, url);
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public bool isNetworkError { get; private set; }
        public string error { get; private set; }
        public long responseCode { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public void SetRequestHeader(string name, string value) => _request.Headers.TryAddWithoutValidation(name, value);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var task = Task.Run(async () =>
            {
                try
                {
                    using (var response = await _client.SendAsync(_request))
                    {
                        responseCode = (long)response.StatusCode;
                        downloadHandler.text = await response.Content.ReadAsStringAsync();
                        if (!response.IsSuccessStatusCode) error = "HTTP/1.1 " + responseCode + " " + response.ReasonPhrase;
                    }
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e.Message;
                }
            });
            // Here the request runs on a thread-pool task, so its results are written from that
            // thread. In Unity the engine drives the request, and its results are read on the main
            // thread once isDone is true.
            return new UnityWebRequestAsyncOperation { Done = () => task.IsCompleted };
        }
    }
}
