using System;
using System.IO;
using System.Net;
using System.Net.Http;

namespace Norvirex.Connection.Network.DataControlHttp
{
    /// <summary>
    /// Owns the HttpResponseMessage and disposes it. After Dispose the message is null, so the
    /// properties must not be read.
    /// </summary>
    public class BrHttpResponse : IDisposable
    {
        private HttpResponseMessage mHttpResponse;
        private bool mDisposed;

        public BrHttpResponse(HttpResponseMessage response)
        {
            this.mHttpResponse = response;
        }

        public virtual HttpStatusCode StatusCode
        {
            get { return mHttpResponse.StatusCode; }
        }

        public virtual Stream ResponseStream
        {
            // Blocks the calling thread until the content stream is available.
            get { return mHttpResponse.Content.ReadAsStreamAsync().Result; }
        }

        public virtual string ContentType
        {
            // Throws when the response has no Content-Type header, because ContentType is then
            // null.
            get { return mHttpResponse.Content.Headers.ContentType.ToString(); }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (mDisposed)
            {
                return;
            }

            // Only an explicit Dispose releases the message; the finalizer path must not touch
            // other managed objects.
            if (isDisposing == true)
            {
                if (this.mHttpResponse != null)
                {
                    this.mHttpResponse.Dispose();
                    this.mHttpResponse = null;
                }
            }

            this.mDisposed = true;
        }

        ~BrHttpResponse()
        {
            Dispose(false);
        }
    }

    /// <summary>
    /// Carries the HTTP status and body on WebExceptions built from error answers, and on those built
    /// from HttpRequestException, where StatusCode is null when no status was received.
    /// </summary>
    public class BrHttpWebResponse : WebResponse
    {
        public HttpStatusCode? StatusCode { get; set; }

        /// <summary>
        /// The error answer's body; empty when none was received.
        /// </summary>
        public byte[] Body { get; set; }

        public override Stream GetResponseStream()
        {
            return new MemoryStream(Body ?? new byte[0]);
        }
    }
}
