// Stands in for the consent-record client library (LAMgmt, Parameters, ClientInfo, ILogger): records one consent per call.
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace LAMgmtLib
{
    public interface ILogger
    {
        void Write(string dbgMessage);
    }

    /// <summary>
    /// Where and as whom consents are recorded.
    /// </summary>
    public class Parameters
    {
        public string GlobalDeviceEndpoint { get; set; }

        public string Id { get; set; }

        public string IdScope { get; set; }

        public string PrimaryKey { get; set; }
    }

    /// <summary>
    /// One consent; sent as JSON under these member names.
    /// </summary>
    public class ClientInfo
    {
        public string CLIENT_ID { get; set; }

        public string CLIENT_BRANCH_ID { get; set; }

        public string CONSENT_DOCUMENT_ID { get; set; }

        public bool CONSENT_RESULT_FLG { get; set; }

        public DateTime CONSENT_UTC_DATE { get; set; }

        public string PRODUCT_SERIES_NAME { get; set; }

        public string APPLICATION_ID { get; set; }
    }

    /// <summary>
    /// Status is the HTTP status (0 when no answer came); the error fields come from the answer's
    /// JSON, or the failure's message.
    /// </summary>
    public class Result
    {
        public int Status { get; set; }

        public string ErrorCode { get; set; } = string.Empty;

        public string ErrorMessage { get; set; } = string.Empty;
    }

    public class LAMgmt
    {
        internal static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };

        private readonly Parameters parameters;
        private readonly ILogger logger;

        public LAMgmt(Parameters parameters, ILogger logger)
        {
            this.parameters = parameters;
            this.logger = logger;
        }

        /// <summary>
        /// POST https://{GlobalDeviceEndpoint}/{IdScope}/devices/{Id}/consents with the ClientInfo
        /// as JSON and "Authorization: SharedAccessKey {PrimaryKey}"; sent is true on a 2xx answer.
        /// </summary>
        public async Task<(bool, Result)> SendAsync(ClientInfo clientInfo)
        {
            var url = $"https://{parameters.GlobalDeviceEndpoint}/{Uri.EscapeDataString(parameters.IdScope)}/devices/{Uri.EscapeDataString(parameters.Id)}/consents";
            var result = new Result();
            try
            {
                using var request = new HttpRequestMessage(HttpMethod.Post, url)
                {
                    Content = new StringContent(JsonSerializer.Serialize(clientInfo), Encoding.UTF8, "application/json"),
                };
                request.Headers.TryAddWithoutValidation("Authorization", "SharedAccessKey " + parameters.PrimaryKey);
                logger?.Write($"POST {url} {clientInfo.CONSENT_DOCUMENT_ID}");
                using var response = await Client.SendAsync(request).ConfigureAwait(false);
                result.Status = (int)response.StatusCode;
                var body = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                if (!response.IsSuccessStatusCode)
                {
                    ReadError(body, result, response.ReasonPhrase);
                }

                logger?.Write($"Answer {result.Status} {result.ErrorCode} {result.ErrorMessage}");
                return (response.IsSuccessStatusCode, result);
            }
            catch (Exception ex)
            {
                result.ErrorMessage = ex.Message;
                logger?.Write($"Failed {ex.Message}");
                return (false, result);
            }
        }

        private static void ReadError(string body, Result result, string reason)
        {
            result.ErrorMessage = reason ?? string.Empty;
            try
            {
                using var json = JsonDocument.Parse(body);
                if (json.RootElement.TryGetProperty("ErrorCode", out var code))
                {
                    result.ErrorCode = code.ToString();
                }

                if (json.RootElement.TryGetProperty("ErrorMessage", out var message))
                {
                    result.ErrorMessage = message.ToString();
                }
            }
            catch (JsonException)
            {
            }
        }
    }
}
