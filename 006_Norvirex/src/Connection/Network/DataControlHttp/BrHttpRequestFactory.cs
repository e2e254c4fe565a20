/*
 * Builds BrHttpRequest objects for GET, PUT, POST and DELETE from one RequestInitializeContext,
 * falling back to default settings when none is given. CreateRequestMessage turns the context into
 * request headers. When a certificate callback is present, it also registers that callback on the
 * process-wide ServicePointManager. CreateBrHttpRequest is the overridable step that wraps
 * message, content and context; BrHttpRequest later reads the context for its retry count and for
 * obtaining an HttpClient.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using Norvirex.DataControl;
using System.Linq;
using System.Net.Http.Headers;

namespace Norvirex.Connection.Network.DataControlHttp
{
    public class BrHttpRequestFactory
    {
        /// <summary>
        /// Offers initialization parameter. Because
        /// Norvirex Framework cannot handle HttpWebRequest.Accept and
        /// HttpWebRequest.Keep-Alive property, we simulate them by this
        /// parameters.
        /// </summary>
        public class RequestInitializeContext
        {
            /**
             * Read-Buffer Size[Byte]
             */
            public int BufferSize { get; set; }

            /**
             * HTTP Connection Timeout[msec]
             */
            public int Timeout { get; set; }

            /**
             * HTTP Write/Read Timeout[msec]
             */
            public int ReadWriteTimeout { get; set; }

            public int ConnectionLimit { get; set; }

            /**
             * Redirect Enable/Disable
             */
            public bool AllowAutoRedirect { get; set; }

            /**
             * Accept property.
             */
            public string Accept { get; set; }

            /**
             * Accept-Encoding property
             */
            public string AcceptEncoding { get; set; }

            /**
             * Keep-Alive property.
             */
            public bool ConnectionClose { get; set; }

            /**
             * Retry count.
             */
            public int RetryCount { get; set; }

            /**
             * Pre-Authenticate
             */
            public bool PreAuthenticate { get; set; }

            /**
             * BrHttpSerioControlConfig
             */
            public IBrSerioControlConfig Config { get; set; }

            /**
             * RemoteCertificateValidationCallback
             */
            public RemoteCertificateValidationCallback CertificateValidationCallback { get; set; }

            /// <summary>
            /// Defaults: an 8192-byte buffer, a 1000 ms connection timeout, one connection, no
            /// redirects, no extra Accept headers, one try, and no Config or certificate callback.
            /// </summary>
            public RequestInitializeContext()
            {
                BufferSize = 8192;
                Timeout = 1000;
                ReadWriteTimeout = -1;
                ConnectionLimit = 1;
                AllowAutoRedirect = false;

                Accept = string.Empty;
                AcceptEncoding = string.Empty;
                ConnectionClose = false;
                RetryCount = 1;
                PreAuthenticate = false;
                Config = null;
                CertificateValidationCallback = null;
            }
        }

        private RequestInitializeContext mContext;

        /// <summary>
        /// Rejects every server certificate regardless of the chain or the policy errors. Nothing
        /// in this class assigns it, so it takes effect only where a caller passes it as
        /// CertificateValidationCallback.
        /// </summary>
        public static bool DefaultCertificateValidation(
            Object sender,
            X509Certificate cert,
            X509Chain chain,
            SslPolicyErrors errors)
        {
            return false;
        }

        /// <summary>
        /// A null context is replaced by a default one, so mContext is never null after
        /// construction.
        /// </summary>
        public BrHttpRequestFactory(RequestInitializeContext context)
        {
            if (context == null)
            {
                context = new RequestInitializeContext();
            }
            this.mContext = context;
        }

        public BrHttpRequest BuildGetRequest(Uri uri)
        {
            // GET passes null content, so BrHttpRequest leaves the message body untouched.
            return CreateBrHttpRequest(null, mContext, CreateRequestMessage(uri, HttpMethod.Get, mContext));
        }

        public BrHttpRequest BuildPutRequest(Uri uri, HttpContent content)
        {
            return CreateBrHttpRequest(content, mContext, CreateRequestMessage(uri, HttpMethod.Put, mContext));
        }

        public BrHttpRequest BuildPostRequest(Uri uri, HttpContent content)
        {
            return CreateBrHttpRequest(content, mContext, CreateRequestMessage(uri, HttpMethod.Post, mContext));
        }

        public BrHttpRequest BuildDeleteRequest(Uri uri, HttpContent content)
        {
            return CreateBrHttpRequest(content, mContext, CreateRequestMessage(uri, HttpMethod.Delete, mContext));
        }

        /// <summary>
        /// Starts from an empty header set, then adds Connection: close, plus Accept and
        /// Accept-Encoding when the context has them. It adds the User-Agent from
        /// Config.getPhoenixUA when Config is set and that string is not empty. ParseAdd throws
        /// FormatException on a value it cannot parse, so a malformed Accept string makes the build
        /// fail.
        /// </summary>
        private static HttpRequestMessage CreateRequestMessage(Uri uri, HttpMethod method, RequestInitializeContext context)
        {
            HttpRequestMessage request = new HttpRequestMessage(method, uri);
            request.Headers.Clear();

            // Set on every request, independent of the context's ConnectionClose property.
            request.Headers.ConnectionClose = true;
            if (!string.IsNullOrEmpty(context.Accept))
            {
                request.Headers.Accept.ParseAdd(context.Accept);
            }
            if (!string.IsNullOrEmpty(context.AcceptEncoding))
            {
                request.Headers.AcceptEncoding.ParseAdd(context.AcceptEncoding);
            }

            if (context.Config != null)
            {
                string phoenixUA = context.Config.getPhoenixUA();
                if (!String.IsNullOrEmpty(phoenixUA))
                {
                    request.Headers.UserAgent.ParseAdd(phoenixUA);
                }
            }

            // The callback is stored on ServicePointManager, which the whole process shares, and
            // not on this request.
            if (context.CertificateValidationCallback != null)
            {
                if (ServicePointManager.ServerCertificateValidationCallback == null)
                {
                    ServicePointManager.ServerCertificateValidationCallback = context.CertificateValidationCallback;
                }
                else
                {
                    // Delegate equality means a callback whose method and target already appear in
                    // the chain is not added again, so repeated builds with one context register
                    // it once. When a combined chain is invoked, its result is the return value of
                    // the last callback in it.
                    Delegate[] invocationList = ServicePointManager.ServerCertificateValidationCallback.GetInvocationList();
                    if (invocationList != null && !invocationList.Contains(context.CertificateValidationCallback))
                    {
                        ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Combine(ServicePointManager.ServerCertificateValidationCallback, context.CertificateValidationCallback);
                    }
                }
            }

            return request;
        }

        /// <summary>
        /// Subclasses can override this to return a derived BrHttpRequest; every Build method goes
        /// through it.
        /// </summary>
        protected internal virtual BrHttpRequest CreateBrHttpRequest(HttpContent content, RequestInitializeContext mContext, HttpRequestMessage httpRequest)
        {
            return new BrHttpRequest(content, mContext, httpRequest);
        }
    }
}
