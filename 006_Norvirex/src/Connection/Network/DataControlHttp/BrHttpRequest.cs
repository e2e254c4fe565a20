/*
 * Wraps one HTTP request message and sends it through the HttpClient that BrHttpClientService
 * hands out for its URI and context, retrying only on timeouts. Execute turns error statuses and
 * HttpRequestException into WebException, with a BrHttpWebResponse holding the status and, for
 * error answers, the body. The message comes from BrHttpRequestFactory. SetXHttpMethodOverride
 * must run before Execute, since retries copy the headers of the message as it stands.
 */
using System.Net;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Norvirex.Connection.Network.DataControlHttp
{
    public class BrHttpRequest
    {
        private HttpContent mRequestContent { get; set; }
        /// <summary>
        /// Number of send attempts; it stays 1 unless the context asks for a positive RetryCount.
        /// </summary>
        private int mTryCount = 1;

        private HttpRequestMessage mHttpRequestMessage { get; set; }
        private BrHttpRequestFactory.RequestInitializeContext mContext { get; set; }

        public enum BrXHttpMethodOverride
        {
            PUT,
            DELETE
        };

        public BrHttpRequest(HttpContent content, BrHttpRequestFactory.RequestInitializeContext context, HttpRequestMessage httpRequestMes)
        {
            this.mContext = context;
            this.mRequestContent = content;
            this.mHttpRequestMessage = httpRequestMes;

            // RetryCount is the total number of tries, not extra ones: 3 gives up to three sends,
            // while 0 or a negative value leaves one.
            if (context.RetryCount > 0)
            {
                this.mTryCount = context.RetryCount;
            }
        }

        public virtual async Task<BrHttpResponse> Execute()
        {
            for (int i = 0; i < mTryCount; ++i)
            {
                try
                {
                    // An HttpRequestMessage can be sent only once, so every retry sends a fresh
                    // copy.
                    if (i > 0)
                    {
                        mHttpRequestMessage = CopyRequestMessage(mHttpRequestMessage);
                    }
                    HttpClient client = BrHttpClientService.Instance.getHttpClient(mHttpRequestMessage.RequestUri, mContext);

                    // The content given to the constructor is attached on each try, replacing
                    // whatever content the message carried.
                    if (mRequestContent != null)
                    {
                        mHttpRequestMessage.Content = mRequestContent;
                    }
                    ServicePointManager.SecurityProtocol = 0;
                    HttpResponseMessage response = await client.SendAsync(mHttpRequestMessage).ConfigureAwait(false);
                    // Any non-success status becomes a WebException whose response carries the
                    // status and the body, since callers read error details from the body.
                    if (!response.IsSuccessStatusCode)
                    {
                        byte[] errorBody = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        throw new WebException(response.ReasonPhrase, null, WebExceptionStatus.ProtocolError, new BrHttpWebResponse { StatusCode = response.StatusCode, Body = errorBody });
                    }

                    return new BrHttpResponse(response);
                }
                catch (TaskCanceledException ex) when (ex.InnerException is TimeoutException)
                {
                    continue;
                }
                catch (WebException ex)
                {
                    if (ex.Status == WebExceptionStatus.Timeout)
                    {
                        continue;
                    }
                    else
                    {
                        throw;
                    }
                }
                catch (HttpRequestException ex)
                {
                    // An inner WebException is rethrown as it is. Anything else becomes a
                    // ProtocolError WebException that carries the exception's status code.
                    if (ex.InnerException is WebException)
                    {
                        throw ex.InnerException;
                    }
                    else
                    {
                        throw new WebException(ex.Message, ex.InnerException, WebExceptionStatus.ProtocolError, new BrHttpWebResponse { StatusCode = ex.StatusCode });
                    }
                }

            }
            // Reached only when every try timed out; callers then get null instead of an
            // exception.
            return null;
        }

        /// <summary>
        /// Copies method, URI, version, version policy, content, headers and options. Headers are
        /// added without validation, so each value is copied as stored. The content object is
        /// shared rather than copied, and its own headers travel with it.
        /// </summary>
        private static HttpRequestMessage CopyRequestMessage(HttpRequestMessage source)
        {
            HttpRequestMessage copy = new HttpRequestMessage(source.Method, source.RequestUri)
            {
                Version = source.Version,
                VersionPolicy = source.VersionPolicy,
                Content = source.Content
            };
            foreach (KeyValuePair<string, IEnumerable<string>> header in source.Headers)
            {
                copy.Headers.TryAddWithoutValidation(header.Key, header.Value);
            }
            foreach (KeyValuePair<string, object> option in source.Options)
            {
                ((IDictionary<string, object>)copy.Options)[option.Key] = option.Value;
            }
            return copy;
        }

        public virtual void CancelRequest()
        {
            BrHttpClientService.Instance.CancelRequest();
        }

        /// <summary>
        /// Headers.Add appends, so calling this twice leaves two override values on the message.
        /// </summary>
        public void SetXHttpMethodOverride(BrXHttpMethodOverride method)
        {
            switch (method)
            {
                case BrXHttpMethodOverride.PUT:
                    mHttpRequestMessage.Headers.Add("X-HTTP-Method-Override", "PUT");
                    break;

                case BrXHttpMethodOverride.DELETE:
                    mHttpRequestMessage.Headers.Add("X-HTTP-Method-Override", "DELETE");
                    break;
            }
        }
    }
}
