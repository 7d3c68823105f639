// Stand-in for Unity's UnityWebRequest (UnityEngine.Networking): a real HTTP GET through System.Net.Http,
// done when the request is sent, so the coroutine that yields on it goes on in the same frame.
using System.Net.Http;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text;
    }

    public class UnityWebRequest
    {
        private static readonly HttpClient client = new HttpClient();
        private string url;

        /// <summary>Null on success; the reason of a failed connection or of an HTTP error status.</summary>
        public string error;
        public DownloadHandler downloadHandler = new DownloadHandler();

        public static UnityWebRequest Get(string uri) {
            return new UnityWebRequest { url = uri };
        }

        public AsyncOperation SendWebRequest() {
            try {
                HttpResponseMessage response = client.GetAsync(url).Result;
                downloadHandler.text = response.Content.ReadAsStringAsync().Result;
                if (!response.IsSuccessStatusCode) {
                    error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            } catch (System.Exception e) {
                error = e.GetBaseException().Message;
            }
            return new AsyncOperation();
        }
    }
}
