/*
 * Drives one HTTP session with a device's serio_smp service. CreateSession waits one second, posts
 * to create_session and parses a "session_id=N" reply. It then wraps the id in a BrSessionControl
 * that receives the event listeners. The Execute methods need that session and post XML
 * SerioCommands or delete requests that carry session_id and command_id in the URL. ExecuteFetch
 * pulls one multipart event reply and turns it into a BrSerioEvent. DeleteSession and shutdown
 * tear the session down, and shutdown runs only once and then notifies a single shutdown listener.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http;
using System.Net;
using System.Net.Http.Headers;
using System.Xml.Serialization;
using System.Net.Security;
using Norvirex.Connection.Network.DataControlHttp;

namespace Norvirex.DataControl {

    /// <summary>
    /// Public contract of the session client. CreateSession must succeed before the Execute
    /// methods, which otherwise throw the session-not-found exception.
    /// </summary>
    public interface IBrSerioControl{
        IBrSerioControlConfig getConfig();
        void setConfig(IBrSerioControlConfig config);
        void setOnSerioEventListener(IBrSerioEventListener listener);
        void setOnSerioEventListenerEx(IBrSerioEventListenerEx listener);
        void setOnShutdownListener(IBrSerioShutdownListener listener);

        Task<int> CreateSession();
        Task DeleteSession(bool trueIfForceUnlock = false);
        Task ExecuteContinue(int jobId, BrIoContinue ioContinue);
        Task ExecuteCancel(int jobId);
        Task<int> ExecuteCopy(BrIoCopy ioCopy, CancellationToken cancellationToken);
        Task<int> ExecuteScanAndSend(BrIoScanAndSend ioScanAndSend);
        Task<int> ExecuteNotifyDevStatus(BrNotifyDevStatus notifyDevStatus);
        Task<BrSerioEvent> ExecuteFetch();
        Task shutdown();
        int getSessionId();
    }

    /// <summary>
    /// Connection settings for the device. The setters return the same object so calls can be
    /// chained.
    /// </summary>
    public interface IBrSerioControlConfig {
        string getPhoenixUsername();
        string getPhoenixPassword();
        string getPhoenixNodeName();
        string getPhoenixUA();
        IBrSerioControlConfig setUsername(string username);
        IBrSerioControlConfig setPassword(string password);
        IBrSerioControlConfig setNodeName(string nodeName);
        IBrSerioControlConfig setUA(string uA);
    }

    /// <summary>
    /// Every request is built from one of three factories. Session and job requests share a
    /// factory, and event fetches use a separate one that closes the connection after each request.
    /// </summary>
    public class BrSerioControlImpl : BrHttpControl,IBrSerioControl {

        /// <summary>
        /// Plain holder of the four settings, and the default implementation of the config
        /// interface.
        /// </summary>
        public class Config : IBrSerioControlConfig {
            public string username;
            public string password;
            public string nodeName;
            public string UA;

            public string getPhoenixUsername() {
                return username;
            }
            public string getPhoenixPassword() {
                return password;
            }
            public string getPhoenixNodeName() {
                return nodeName;
            }
            public string getPhoenixUA() {
                return UA;
            }

            public IBrSerioControlConfig setUsername(string username) {
                this.username = username;
                return this;
            }
            public IBrSerioControlConfig setPassword(string password) {
                this.password = password;
                return this;
            }
            public IBrSerioControlConfig setNodeName(string nodeName) {
                this.nodeName = nodeName;
                return this;
            }
            public IBrSerioControlConfig setUA(string uA) {
                UA = uA;
                return this;
            }
        }

        /// <summary>
        /// This same object is also passed to both request factories at construction, so it is
        /// shared with them.
        /// </summary>
        protected readonly IBrSerioControlConfig config;

        /// <summary>
        /// Guards listener registration so that a listener stored here and one forwarded to the
        /// live session control are updated together.
        /// </summary>
        private object lockObj = new object();

        /// <summary>
        /// Cancels the one-second wait before session creation. It is replaced after a cancellation
        /// because a cancelled source stays cancelled and would abort every later wait.
        /// </summary>
        private CancellationTokenSource mCanceller = new CancellationTokenSource();

        public IBrSerioControlConfig getConfig() {
            return config;
        }

        /// <summary>
        /// Copies the four values into the existing config object instead of replacing the
        /// reference. The field is readonly, and the factories hold the same object, so they see
        /// the new values too.
        /// </summary>
        public void setConfig(IBrSerioControlConfig config){
            this.config.setNodeName(config.getPhoenixNodeName());
            this.config.setUA(config.getPhoenixUA());
            this.config.setUsername(config.getPhoenixUsername());
            this.config.setPassword(config.getPhoenixPassword());
        }

        private IBrSerioShutdownListener shutdownListener;

        /// <summary>
        /// Set on the first shutdown call so that later calls return at once.
        /// </summary>
        private bool trueIfShutdowned;

        /// <summary>
        /// The base class is given the user agent. Job requests reuse the session factory, and only
        /// event fetches get their own factory. setSecureConnection writes a static prefix, so the
        /// last instance constructed decides http or https for every instance.
        /// </summary>
        public BrSerioControlImpl(IBrSerioControlConfig config, bool trueIfSecure = true) : base(config.getPhoenixUA()) {
            this.config = config;
            this.sessionFactory = createSessionFactory();
            this.ioJobFactory = this.sessionFactory;
            this.eventFactory = createEventFactory();

            setSecureConnection(trueIfSecure);
        }

        /// <summary>
        /// Forces the session delete even when CreateSession(true) locked it. The listener is
        /// notified only after the delete request has finished.
        /// </summary>
        public async Task shutdown() {
            if(trueIfShutdowned) {
                return;
            }
            trueIfShutdowned = true;

            if (getSessionId() != INVALID) {
                await DeleteSession(true).ConfigureAwait(false);
            }
            callOnSerioShutdown();
        }

        /// <summary>
        /// The listener is cleared before it is called, so each registered listener is notified at
        /// most once.
        /// </summary>
        private void callOnSerioShutdown() {
            if(shutdownListener == null) {
                return;
            }
            var listener = shutdownListener;
            shutdownListener = null;
            listener.onSerioShutdown(this);
        }

        public void setOnShutdownListener(IBrSerioShutdownListener listener) {
            shutdownListener = listener;
        }


        private string URI_BASE() {
            return string.Format(HTTP_PREFIX + "{0}/serio_smp", config.getPhoenixNodeName());
        }

        protected static string HTTP_PREFIX;

        private IBrSerioEventListener serioEventListener;
        private IBrSerioEventListenerEx serioEventListenerEx;

        private BrHttpRequestFactory sessionFactory;
        private BrHttpRequestFactory ioJobFactory;
        private BrHttpRequestFactory eventFactory;

        private BrSessionControl mSessionControl;

        private bool mTrueIfSessionLock;

        protected static string HEADER_ACCEPT = "*/*; q=0.5";
        protected static string HEADER_ACCEPT_ENCODING = "gzip, deflate";

        /// <summary>
        /// Sentinel session id meaning no session exists.
        /// </summary>
        public static int INVALID = -1;

        private static string CONTENTTYPE_URLENCODED = "application/x-www-form-urlencoded";
        private static string FIELD_SESSION_ID = "session_id";
        private static string FIELD_COMMAND_ID = "command_id";
        /// <summary>
        /// One shared exception instance, thrown by getSessionIdOrException each time no session
        /// exists.
        /// </summary>
        protected static BrSerioIOException SESSION_NOT_FOUND_EXCEPTION = new BrSerioIOException("session has not been created. please call #createSession .", ERROR_CODE_SESSION_NOT_FOUND);
        public const int ERROR_CODE_SESSION_NOT_FOUND = -10;


        /// <summary>
        /// Endpoint paths under URI_BASE. Callers add session_id and command_id with BrTool.Set
        /// before sending.
        /// </summary>
        private Uri URL_CREATE_SESSION() {
            return new Uri(URI_BASE() + "/create_session");
        }
        private Uri URL_DELETE_SESSION() {
            return new Uri(URI_BASE() + "/session/delete");
        }
        private Uri URL_FETCH() {
            return new Uri(URI_BASE() + "/session/event/fetch");
        }
        private Uri URL_REGISTER_COMMAND() {
            return new Uri(URI_BASE() + "/session/register_command");
        }
        private Uri URL_REGISTER_SUBCOMMAND() {
            return new Uri(URI_BASE() + "/session/command/register_subcommand");
        }
        private Uri URL_DELETE_COMMAND() {
            return new Uri(URI_BASE() + "/session/command/delete");
        }

        public static void setSecureConnection(bool trueIfSecure) {
            HTTP_PREFIX = trueIfSecure ? "https://" : "http://";
        }

        /// <summary>
        /// Stored for sessions created later, and also pushed to the current session control so
        /// that an open session picks up the change.
        /// </summary>
        public void setOnSerioEventListener(IBrSerioEventListener listener) {
            lock (this.lockObj) {
                this.serioEventListener = listener;
                if (mSessionControl != null) {
                    mSessionControl.setOnSerioEventListener(listener);
                }
            }
        }

        public void setOnSerioEventListenerEx(IBrSerioEventListenerEx listener) {
            lock (this.lockObj) {
                this.serioEventListenerEx = listener;
                if (mSessionControl != null) {
                    mSessionControl.setOnSerioEventListener(listener);
                }
            }
        }

        /// <summary>
        /// Three retries, no automatic redirects and an 8192-byte buffer. Certificates are checked
        /// by Cert.
        /// </summary>
        private BrHttpRequestFactory createSessionFactory() {
            BrHttpRequestFactory.RequestInitializeContext context = new BrHttpRequestFactory.RequestInitializeContext() {
                RetryCount = 3,
                Accept = HEADER_ACCEPT,
                AcceptEncoding = HEADER_ACCEPT_ENCODING,
                AllowAutoRedirect = false,
                BufferSize = 8192,
                Config = config,
                CertificateValidationCallback = Cert,
            };
            return new BrHttpRequestFactory(context);
        }
        /// <summary>
        /// Same as the session factory except for ConnectionClose, so each event fetch uses a fresh
        /// connection.
        /// </summary>
        private BrHttpRequestFactory createEventFactory() {
            BrHttpRequestFactory.RequestInitializeContext context = new BrHttpRequestFactory.RequestInitializeContext() {
                RetryCount = 3,
                Accept = HEADER_ACCEPT,
                AcceptEncoding = HEADER_ACCEPT_ENCODING,
                AllowAutoRedirect = false,
                BufferSize = 8192,
                ConnectionClose = true,
                Config = config,
                CertificateValidationCallback = Cert,
            };
            return new BrHttpRequestFactory(context);
        }
        protected static bool Cert(object sender, X509Certificate certificate, X509Chain chain,
                          SslPolicyErrors sslPolicyErrors) {
            return true;
        }

        /// <summary>
        /// INVALID (-1) whenever no session control exists, including after DeleteSession.
        /// </summary>
        public int getSessionId() {
            if(mSessionControl == null) {
                return INVALID;
            }
            return mSessionControl.SessionId;
        }

        /// <summary>
        /// If a session already exists, its id is returned and no request is sent. Otherwise the
        /// method waits one second and then posts an empty body. The reply content type must equal
        /// application/x-www-form-urlencoded exactly, so a type with extra parameters is rejected.
        /// </summary>
        public async Task<int> CreateSession(bool trueIfSessionLock) {
            {
                var sessionId = getSessionId();
                if (sessionId != INVALID) {
                    return getSessionId();
                }
            }
            await wait1sForHwBug().ConfigureAwait(false);
            try {
                // Encoding.GetEncoding(ENCODING_NAME_ISO_8859_1)では何故かデコードでエラーが発生した。
                // そのため、Encoding.UTF8を使用
                HttpContent body = new StringContent("", Encoding.UTF8);
                using (BrHttpResponse httpResponse = await sessionFactory.BuildPostRequest(URL_CREATE_SESSION(), body).Execute().ConfigureAwait(false)) {
                    if (!httpResponse.ContentType.Equals(CONTENTTYPE_URLENCODED)) {
                        throw new BrSerioIOException("createSession error contenttype=" + httpResponse.ContentType);
                    }
                    int result;
                    using (Stream inputStr = httpResponse.ResponseStream) {
                        // session_id=1(Integer)
                        using (StreamReader reader = new StreamReader(inputStr)) {
                            // A first line of "session_id=5" splits into ["session_id", "5"],
                            // which yields 5. A missing line or a line without '=' throws.
                            string[] strs = reader.ReadLine()?.Split('=');
                            if (strs == null || strs.Length < 2) {
                                throw new BrSerioIOException("createSession not exist content");
                            }
                            if (!strs[0].Contains("session_id")) {
                                throw new BrSerioIOException("createSession not exist 'session_id'");
                            }
                            if (!int.TryParse(strs[1], out result)) {
                                throw new BrSerioIOException("createSession illigal session_id value");
                            }
                        }
                    }
                    // Both the plain and the extended listener are registered, and the new session
                    // starts in idle mode.
                    mSessionControl = new BrSessionControl(this, result, serioEventListener);
                    mSessionControl.setOnSerioEventListener(serioEventListener);
                    mSessionControl.setOnSerioEventListener(serioEventListenerEx);
                    mSessionControl.setIdleMode();
                    // Once the lock flag is set, DeleteSession skips the request unless it is
                    // called with trueIfForceUnlock.
                    if (trueIfSessionLock) {
                        mTrueIfSessionLock = true;
                    }
                    return result;
                }
            } catch (WebException e) {
                // When the exception has no readable status, NotFound is used, so the thrown error
                // code is 404 in that case.
                HttpStatusCode httpStatusCode = BrPhoenixControlImpl.GetStatusCode(e.Response) ?? HttpStatusCode.NotFound;
                throw new BrSerioIOException("createSession status=" + httpStatusCode.ToString(), (int)httpStatusCode);
            }
        }

        /// <summary>
        /// Creates a session without the lock flag.
        /// </summary>
        public async Task<int> CreateSession() {
            return await CreateSession(false).ConfigureAwait(false);
        }

        /// <summary>
        /// Delays 1000 ms. If mCanceller's token is cancelled, the method installs a fresh source
        /// and throws BrSerioIOException wrapping the cancellation.
        /// </summary>
        private async Task wait1sForHwBug() {
            int delayMillis = 1000;
            try {
                await Task.Delay(delayMillis, mCanceller.Token).ConfigureAwait(false);
            } catch (OperationCanceledException e) {
                mCanceller = new CancellationTokenSource();
                throw new BrSerioIOException("intterupt", e);
            }
        }

        /// <summary>
        /// Does nothing when no session exists, or when the session is locked and the delete is not
        /// forced. The session control is shut down and dropped before the request is sent, so
        /// getSessionId returns INVALID even if the request then fails. The reply body is ignored.
        /// </summary>
        public async Task DeleteSession(bool trueIfForceUnlock = false) {
            var sessionId = getSessionId();
            if (sessionId == INVALID) {
                return;
            }
            if(!trueIfForceUnlock && mTrueIfSessionLock) {
                return;
            }
            if(mSessionControl != null) {
                mSessionControl.Shutdown();
                mSessionControl = null;
            }

            Uri uriDeleteSession = URL_DELETE_SESSION();
            uriDeleteSession = BrTool.Set(uriDeleteSession, FIELD_SESSION_ID, sessionId.ToString());
            HttpContent body = new StringContent("", Encoding.UTF8);
            using (BrHttpResponse httpResponse = await sessionFactory.BuildPostRequest(uriDeleteSession, body).Execute().ConfigureAwait(false)) {
            }
            return;
        }

        /// <summary>
        /// Used by every Execute method to fail fast with the shared session-not-found exception.
        /// </summary>
        protected int getSessionIdOrException() {
            var result = getSessionId();
            if (result == INVALID) {
                throw SESSION_NOT_FOUND_EXCEPTION;
            }
            return result;
        }

        /// <summary>
        /// The token is checked only once, before registration. After the command is registered,
        /// the session control is switched to I/O job mode. The scan-and-send and device-status
        /// paths do not make this switch.
        /// </summary>
        public async Task<int> ExecuteCopy(BrIoCopy ioCopy, CancellationToken cancellationToken) {
            int sessionId = getSessionIdOrException();

            BrSerioCommands commands = new BrSerioCommands();
            commands.setIoCopy(ioCopy);
            
            cancellationToken.ThrowIfCancellationRequested();

            int commandId = await ExecuteRegisterCommand(sessionId, commands).ConfigureAwait(false);
            if (mSessionControl != null) {
                mSessionControl.setIoJobMode();
            }
            return commandId;
        }

        /// <summary>
        /// A null capabilities object counts as applicable. Otherwise copy must be reported as a
        /// capability.
        /// </summary>
        public static bool IsInputStrApplicableCopy(IBrSerioCapabilities caps) {
            if(caps == null) {
                return true;
            }
            if(caps.getCopy() != null) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sends the continue data as a subcommand of the command registered earlier as cid.
        /// </summary>
        public async Task ExecuteContinue(int cid, BrIoContinue ioContinue) {
            int sessionId = getSessionIdOrException();

            BrSerioCommands commands = new BrSerioCommands();
            commands.setIoContinue(ioContinue);
            await ExecuteRegisterSubCommand(sessionId, cid, commands).ConfigureAwait(false);
        }

        /// <summary>
        /// Cancelling is done by deleting the command on the device.
        /// </summary>
        public async Task ExecuteCancel(int cid) {
            int sessionId = getSessionIdOrException();
            await ExecuteDeleteCommand(sessionId, cid).ConfigureAwait(false);
        }

        public async Task<int> ExecuteScanAndSend(BrIoScanAndSend ioScanAndSend) {
            int sessionId = getSessionIdOrException();

            BrSerioCommands commands = new BrSerioCommands();
            commands.setIoScanAndSend(ioScanAndSend);
            return await ExecuteRegisterCommand(sessionId, commands).ConfigureAwait(false);
        }

        public async Task<int> ExecuteNotifyDevStatus(BrNotifyDevStatus notifyDevStatus) {
            int sessionId = getSessionIdOrException();

            BrSerioCommands commands = new BrSerioCommands();
            commands.setNotifyDevStatus(notifyDevStatus);
            return await ExecuteRegisterCommand(sessionId, commands).ConfigureAwait(false);
        }
        
        /// <summary>
        /// Posts the command as XML with root SerioCommands through the base ExecutePost, and
        /// expects a url-encoded "command_id=N" reply.
        /// </summary>
        private async Task<int> ExecuteRegisterCommand(int SessionId, BrSerioCommands cmd) {
            try {
                Uri uri = URL_REGISTER_COMMAND();
                uri = BrTool.Set(uri, "session_id", SessionId.ToString());

                HttpContent body = BrXmlHttpContent.Create(BrSerioCommands.NAMESPACE_DICTIONARY, "SerioCommands", cmd);
                using (BrHttpResponse httpResponse = await ExecutePost(ioJobFactory, uri, body).ConfigureAwait(false)) {
                    if (!httpResponse.ContentType.Equals(CONTENTTYPE_URLENCODED)) {
                        throw new BrSerioIOException("registerCommand error contenttype=" + httpResponse.ContentType);
                    }
                    using (Stream inputStr = httpResponse.ResponseStream) {
                        // command_id=1(Integer)
                        using (StreamReader reader = new StreamReader(inputStr)) {
                            string[] strs = reader.ReadLine()?.Split('=');
                            if (strs == null || strs.Length < 2) {
                                throw new BrSerioIOException("registerCommand not exist content");
                            }
                            if (!strs[0].Contains("command_id")) {
                                throw new BrSerioIOException("registerCommand not exist 'command_id'");
                            }
                            int result;
                            // Takes the last '='-separated piece, so "command_id=7" yields 7.
                            if (!int.TryParse(strs[strs.Length - 1], out result)) {
                                throw new BrSerioIOException("registerCommand illigal session_id value");
                            }
                            return result;
                        }
                    }
                }
            } catch (WebException e) {
                HttpStatusCode httpStatusCode = BrPhoenixControlImpl.GetStatusCode(e.Response) ?? HttpStatusCode.NotFound;
                throw new BrSerioIOException("registerCommand status=" + httpStatusCode.ToString(), e);
            }

        }
        

        /// <summary>
        /// The reply body is not read. Only a WebException, turned into BrSerioIOException, reports
        /// failure.
        /// </summary>
        private async Task ExecuteRegisterSubCommand(int sessionId, int cid, BrSerioCommands cmd) {
            if (sessionId == INVALID) {
                return;
            }

            try {
                Uri uri = URL_REGISTER_SUBCOMMAND();
                uri = BrTool.Set(uri, FIELD_SESSION_ID, sessionId.ToString());
                uri = BrTool.Set(uri, FIELD_COMMAND_ID, cid.ToString());

                HttpContent body = BrXmlHttpContent.Create(BrSerioCommands.NAMESPACE_DICTIONARY, "SerioCommands", cmd);

                using (BrHttpResponse httpResponse = await ExecutePost(ioJobFactory, uri, body).ConfigureAwait(false)) {
                }

            } catch (WebException e) {
                HttpStatusCode httpStatusCode = BrPhoenixControlImpl.GetStatusCode(e.Response) ?? HttpStatusCode.NotFound;
                throw new BrSerioIOException("registerSubCommand status=" + httpStatusCode.ToString(), e);
            }
        }

        /// <summary>
        /// Unlike the other job calls, this one sends through BuildPostRequest directly. A 400
        /// reply carries a device error code in its body, and that code is attached to the thrown
        /// exception.
        /// </summary>
        private async Task ExecuteDeleteCommand(int sessionId, int cid) {
            if (sessionId == INVALID) {
                return;
            }
            try {
                Uri uri = URL_DELETE_COMMAND();

                uri = BrTool.Set(uri, FIELD_SESSION_ID, sessionId.ToString());
                uri = BrTool.Set(uri, FIELD_COMMAND_ID, cid.ToString());

                HttpContent body = new StringContent("", Encoding.UTF8);
                using (BrHttpResponse httpResponse = await ioJobFactory.BuildPostRequest(uri, body).Execute().ConfigureAwait(false)) {
                }
            } catch (WebException e) {
                using (WebResponse webRes = e.Response) {
                    HttpStatusCode httpStatusCode = BrPhoenixControlImpl.GetStatusCode(webRes) ?? HttpStatusCode.NotFound;
                    if (httpStatusCode == HttpStatusCode.BadRequest) {
                        // A body of "ErrorCode=12" gives 12. Anything unreadable gives INVALID.
                        int errorCode = ReadErrorCode(webRes.GetResponseStream(), INVALID);
                        throw new BrSerioIOException("deleteCommand status=" + httpStatusCode.ToString(), e, errorCode);
                    }
                    throw new BrSerioIOException("deleteCommand status=" + httpStatusCode.ToString(), e);
                }
            }
        }

        /// <summary>
        /// Returns null on 204 No Content, and also when the multipart reply holds no Event part.
        /// If an Event part appears more than once, the last one wins.
        /// </summary>
        public async Task<BrSerioEvent> ExecuteFetch() {
            int sessionId = getSessionIdOrException();

            try {
                Uri uri = URL_FETCH();
                uri = BrTool.Set(uri, FIELD_SESSION_ID, sessionId.ToString());
                using (BrHttpResponse response = await ExecuteGet(eventFactory, uri).ConfigureAwait(false)) {
                    if (response.StatusCode == HttpStatusCode.NoContent) {
                        return null;
                    }

                    BrSerioEvent ev = null;
                    int evSessionId = INVALID;

                    using (Stream res = response.ResponseStream) {
                        using (StreamContent content = new StreamContent(res)) {
                            content.Headers.ContentType = MediaTypeHeaderValue.Parse(response.ContentType);

                            // 返却されるコンテンツを一つずつ処理する。
                            BrMultipartContents contents = await BrMultipartContents.Create(content).ConfigureAwait(false);
                            // Nested multipart parts are skipped. Only a part named "Event" (any
                            // letter case) or exactly "session_id" is used.
                            foreach (var mb in contents.Contents) {
                                if (mb.IsMultipart == false) {
                                    BrMultipartContent c = mb as BrMultipartContent;

                                    string name = c.BodyName;
                                    if (!string.IsNullOrEmpty(name)) {
                                        if (name.Equals("Event", StringComparison.OrdinalIgnoreCase)) {
                                            using (MemoryStream msText = new MemoryStream(c.ContentBody)) {
                                                XmlSerializer serializer = new XmlSerializer(typeof(BrSerioEvent));
                                                ev = (BrSerioEvent)serializer.Deserialize(msText);
                                            }
                                            continue;
                                        } else if (name.Equals(FIELD_SESSION_ID)) {
                                            using (MemoryStream msText = new MemoryStream(c.ContentBody)) {
                                                using (StreamReader reader = new StreamReader(msText)) {
                                                    var line = reader.ReadLine();
                                                    if(line == null) {
                                                        continue;
                                                    }
                                                    // A line such as "session_id=3" sets evSessionId to
                                                    // 3. Malformed lines are skipped silently and leave
                                                    // it INVALID.
                                                    string[] strs = line.Split('=');
                                                    if (strs.Length < 2) {
                                                        continue;
                                                    }
                                                    if (!strs[0].Equals(FIELD_SESSION_ID, StringComparison.OrdinalIgnoreCase)) {
                                                        continue;
                                                    }
                                                    if (!int.TryParse(strs[1], out evSessionId)) {
                                                        continue;
                                                    }
                                                }
                                            }
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                    }

                    if(ev == null) {
                        return null;
                    }
                    // Without a usable session_id part, the event keeps its default session id of
                    // -1.
                    if(evSessionId != INVALID) {
                        ev.setSessionId(evSessionId);
                    }
                    return ev;
                }
            } catch (WebException) {
                throw;
            }
        }

        /// <summary>
        /// The field is read once into a local, so a concurrent DeleteSession that sets it to null
        /// cannot cause a null dereference between the check and the call.
        /// </summary>
        protected void DispatchWhenFetchIntervalComming() {
            BrSessionControl ctrl = mSessionControl; // thread safe
            if(ctrl == null) {
                return;
            }
            ctrl.DispatchWhenFetchIntervalComming();
        }

        /// <summary>
        /// Reads only the first line of the stream and disposes the stream. It returns defaultValue
        /// unless that line looks like "ErrorCode=&lt;int&gt;".
        /// </summary>
        private int ReadErrorCode(Stream inputStr, int defaultValue) {
            string[] strs = null;
            using (StreamReader reader = new StreamReader(inputStr)) {
                strs = reader.ReadLine()?.Split('=');
            }
            if (strs == null || strs.Length < 2) {
                return defaultValue;
            }
            if (!strs[0].Contains("ErrorCode")) {
                return defaultValue;
            }
            int result;
            if (!int.TryParse(strs[1], out result)) {
                return defaultValue;
            }
            return result;
        }
    }

}
