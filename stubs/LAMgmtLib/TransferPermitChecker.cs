// Stands in for the consent-record library's transfer check (TransferPermitChecker): asks whether data may go abroad.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace LAMgmtLib
{
    public class TransferPermitChecker
    {
        /// <summary>
        /// Sent with the request as test=true or test=false.
        /// </summary>
        public bool UseTestServer { get; set; }

        /// <summary>
        /// GET {url}?country={country}&amp;test={UseTestServer} with the key in "x-api-key", tried up
        /// to tries times until a 2xx answer. Gives the answer's body (JSON) and HTTP status, or an
        /// empty body and 0 when none came.
        /// </summary>
        public async Task<(string, int)> GetAsync(string country, string url, string apiKey, int tries)
        {
            var address = $"{url}?country={Uri.EscapeDataString(country)}&test={(UseTestServer ? "true" : "false")}";
            for (var attempt = 1; attempt <= Math.Max(1, tries); attempt++)
            {
                try
                {
                    using var request = new HttpRequestMessage(HttpMethod.Get, address);
                    request.Headers.TryAddWithoutValidation("x-api-key", apiKey);
                    using var response = await LAMgmt.Client.SendAsync(request).ConfigureAwait(false);
                    if (response.IsSuccessStatusCode)
                    {
                        return (await response.Content.ReadAsStringAsync().ConfigureAwait(false), (int)response.StatusCode);
                    }
                }
                catch (HttpRequestException)
                {
                }
                catch (TaskCanceledException)
                {
                }
            }

            return (string.Empty, 0);
        }
    }
}
