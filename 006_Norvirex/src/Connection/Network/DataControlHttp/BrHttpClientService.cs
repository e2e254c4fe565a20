/*
 * Hands out one shared HttpClient, building it lazily and rebuilding it whenever the caller's
 * config object is not the same reference as the one it was built from. Callers reach it through
 * Instance and getHttpClient. The handler takes its redirect and pre-authentication settings from
 * the request context. When the config supplies both a username and a password, it also gets
 * Digest credentials for the uri's scheme, host and port. CancelRequest cancels pending requests,
 * disposes the client and clears it, so the next getHttpClient call builds a new one.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.Serialization.Json;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using Norvirex.DataControl;

namespace Norvirex.Connection.Network.DataControlHttp
{
    public class BrHttpClientService
    {
        #region Singleton

        private static BrHttpClientService instance = null;
        private static readonly object _lock = new object();
        /// <summary>
        /// The constructor is public, but the client and config fields are static, so every
        /// instance shares the same HttpClient.
        /// </summary>
        public BrHttpClientService()
        {

        }
        public static BrHttpClientService Instance
        {
            get
            {
                // Double-checked creation: the unlocked test skips locking once the instance
                // exists, and the test repeats inside the lock so two racing threads create only
                // one instance.
                if (instance == null)
                {
                    lock (_lock)
                    {
                        if (instance == null)
                        {
                            instance = new BrHttpClientService();
                        }
                    }
                }
                return instance;
            }

        } 
        
        #endregion

        private static HttpClient _httpClient;
        /// <summary>
        /// The config the current client was built from. It is compared by reference, so an equal
        /// but distinct config object still forces a rebuild.
        /// </summary>
        private static IBrSerioControlConfig _clientConfig;

        public HttpClient getHttpClient(Uri uri, BrHttpRequestFactory.RequestInitializeContext context)
        {
            return CreateClient(uri, context);
        }

        private HttpClient CreateClient(Uri uri, BrHttpRequestFactory.RequestInitializeContext context)
        {
            if (_httpClient == null || !ReferenceEquals(_clientConfig, context.Config))
            {
                lock (_lock)
                {
                    // Repeated inside the lock so threads that passed the outer check together
                    // build one client, not one each.
                    if (_httpClient == null || !ReferenceEquals(_clientConfig, context.Config))
                    {
                        HttpClientHandler client = new HttpClientHandler()
                        {
                            ServerCertificateCustomValidationCallback = (message, cert, chain, error) => { return true; },
                            ClientCertificateOptions = ClientCertificateOption.Manual,
                            AllowAutoRedirect = context.AllowAutoRedirect,
                            PreAuthenticate = context.PreAuthenticate,
                            SslProtocols = SslProtocols.None, 
                        };

                        if (context.Config != null)
                        {
                            string userName = context.Config.getPhoenixUsername();
                            string password = context.Config.getPhoenixPassword();
                            // Credentials are attached only when both values are non-null;
                            // otherwise the handler carries no credentials and its proxy setting
                            // is left untouched.
                            if (userName != null && password != null)
                            {
                                CredentialCache credential = new CredentialCache();
                                // For the whole device (scheme, host and port), not only the first
                                // request's path: /serio_smp and /phoenix share the one client.
                                credential.Add(new Uri(uri.GetLeftPart(UriPartial.Authority)), "Digest", new NetworkCredential(userName, password));
                                client.Credentials = credential;
                                client.Proxy = null;
                            }
                        }
                        _httpClient = new HttpClient(client);
                        // The base address is the first uri seen for this config; later calls with
                        // a different uri reuse this client without changing it.
                        _httpClient.BaseAddress = uri;
                        _clientConfig = context.Config;
                    }
                }
            }
            return _httpClient;
        }

        public virtual void CancelRequest()
        {

            CancelHttpClientRequest();
        }
        private static void CancelHttpClientRequest()
        {
            if (_httpClient != null)
            {
                lock (_lock)
                {
                    _httpClient.CancelPendingRequests();
                    _httpClient.Dispose();
                    // Cleared so the next getHttpClient call builds a fresh client, even when the
                    // config is unchanged.
                    _httpClient = null;
                }
            }
        }
    }
}
