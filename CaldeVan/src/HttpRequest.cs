using System.Net.Http;
using System.Threading.Tasks;

namespace CaldeVan
{
    public class HttpRequest
    {
        static readonly HttpClient s_Client = new HttpClient();

        /// <summary>
        /// Returns the answer's body whatever its status; a server that does not answer throws.
        /// </summary>
        public async Task<string> Post(string url, HttpContent content)
        {
            HttpResponseMessage response = await s_Client.PostAsync(url, content);
            return await response.Content.ReadAsStringAsync();
        }
    }
}
