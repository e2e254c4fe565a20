/*
 * Base for HTTP control classes: it keeps the User-Agent string and offers GET, POST, PUT and
 * DELETE helpers. Each helper builds a BrHttpRequest through the given BrHttpRequestFactory and
 * awaits its Execute. PUT and DELETE are sent as POST requests carrying an X-HTTP-Method-Override
 * header.
 */
using System;
using System.Threading.Tasks;

namespace Norvirex.Connection.Network.DataControlHttp
{
    public class BrHttpControl
    {
        private string APP_UA;

        private string PHOENIX_UA = " Phoenix-HTTP-Java-Client/0.1-beta";

        protected BrHttpControl(String appUA)
        {
            // Appends the fixed suffix to the caller's agent string. For example, "App/1.0" gives
            // "App/1.0 Phoenix-HTTP-Java-Client/0.1-beta", and null gives the suffix alone,
            // leading space included.
            APP_UA = (appUA == null) ? PHOENIX_UA : appUA + PHOENIX_UA;
        }

        protected String getUA()
        {
            return APP_UA;
        }

        protected async Task<BrHttpResponse> ExecuteGet(BrHttpRequestFactory factory, Uri url)
        {
            BrHttpRequest request = factory.BuildGetRequest(url);
            // ConfigureAwait(false) lets the rest of the method run on any thread instead of
            // returning to the caller's context.
            BrHttpResponse response = await request.Execute().ConfigureAwait(false);

            return response;
        }

        protected async Task<BrHttpResponse> ExecutePost(BrHttpRequestFactory factory, Uri url, System.Net.Http.HttpContent content)
        {
            BrHttpRequest request = factory.BuildPostRequest(url, content);
            BrHttpResponse response = await request.Execute().ConfigureAwait(false);

            return response;
        }

        /// <summary>
        /// Built as a POST and marked PUT by header rather than through BuildPutRequest. The header
        /// has to be added before Execute sends the message.
        /// </summary>
        protected async Task<BrHttpResponse> ExecutePut(BrHttpRequestFactory factory, Uri url, System.Net.Http.HttpContent content)
        {
            BrHttpRequest request = factory.BuildPostRequest(url, content);
            request.SetXHttpMethodOverride(BrHttpRequest.BrXHttpMethodOverride.PUT);
            BrHttpResponse response = await request.Execute().ConfigureAwait(false);

            return response;
        }

        protected async Task<BrHttpResponse> ExecuteDelete(BrHttpRequestFactory factory, Uri url, System.Net.Http.HttpContent content)
        {
            // Same scheme as PUT: a POST with the override header set to DELETE, with the content
            // sent as the POST body.
            BrHttpRequest request = factory.BuildPostRequest(url, content);
            request.SetXHttpMethodOverride(BrHttpRequest.BrXHttpMethodOverride.DELETE);
            BrHttpResponse response = await request.Execute().ConfigureAwait(false);

            return response;
        }

    }
}
