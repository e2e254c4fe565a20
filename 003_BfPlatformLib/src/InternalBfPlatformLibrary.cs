/*
 * Holds the process-wide configuration in static fields, each with a default that Initialize
 * overwrites only when it receives a non-empty or positive value. WriteLog and ForceUpload each
 * start a task that does nothing unless IsPermitted is set. When it is set, the task takes
 * LockObj, so enrichment, file writes, rotation and upload run one at a time. SetProxy takes the
 * same lock while it replaces the shared HttpClient that getHttpClient creates on first use. The
 * tasks read IsPermitted when they run, not when they are queued.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace BfPlatformLib
{
    public class InternalBfPlatformLibrary
    {
        /// <summary>
        /// A fresh GUID on each process start unless Initialize supplies a client id. It is stamped
        /// into each record and sent with each upload.
        /// </summary>
        public static string ClientId = System.Guid.NewGuid().ToString();
        /// <summary>
        /// Line count of the active log file at which CurrentLogController rotates and uploads.
        /// </summary>
        public static int RotateLines = 10;
        /// <summary>
        /// Age in hours, counted from a ready file's last write time, after which RotateManager
        /// deletes that file.
        /// </summary>
        public static int RemainingHours = 72;
        public static string AppId = "iPrintScan_Default";
        public static string AppVersion = "Version_Default";
        public static string LogVersion = "B-First_Software_Log_1.00";
        public static string ServerBaseUrl = "https://logs.example/collector/1.0/";
        public static bool IsPermitted = false;
        public static IWebProxy Proxy = null;
        public static string LogBaseDir = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        public static HttpClient httpClient = null;


        private static object LockObj = new object();

        public static void Initialize(string clientId, int rotateLines, int remainingHours, string appId, string appVersion, string logVersion, string serverBaseUrl, string logBaseDir)
        {
            // Null or empty strings and non-positive numbers keep the current value, so Initialize
            // can be called with only some arguments filled in.
            if (!string.IsNullOrEmpty(clientId))
            {
                ClientId = clientId;
            }

            if (rotateLines > 0)
            {
                RotateLines = rotateLines;
            }

            if (remainingHours > 0)
            {
                RemainingHours = remainingHours;
            }

            if (!string.IsNullOrEmpty(appId))
            {
                AppId = appId;
            }

            if (!string.IsNullOrEmpty(appVersion))
            {
                AppVersion = appVersion;
            }

            if (!string.IsNullOrEmpty(logVersion))
            {
                LogVersion = logVersion;
            }

            if (!string.IsNullOrEmpty(serverBaseUrl))
            {
                ServerBaseUrl = serverBaseUrl;
            }

            if (!string.IsNullOrEmpty(logBaseDir))
            {
                LogBaseDir = logBaseDir;
            }
        }

        public static void SetPermission(bool isPermitted)
        {
            IsPermitted = isPermitted;
        }

        public static void SetProxy(IWebProxy proxy)
        {
            lock (LockObj)
            {
                Proxy = proxy;
                updateHttpClient();
            }
        }

        public static Task WriteLog(Dictionary<string, string> log)
        {
            var task = System.Threading.Tasks.Task.Factory.StartNew(() =>
           {
               if (IsPermitted)
               {
                   lock (LockObj)
                   {
                       // Enrichment changes the caller's dictionary in place. The common and
                       // terminal values overwrite same-named keys, while AddUserValue uses Add
                       // and throws inside the task if app.user_status is already present.
                       SystemValues.AddCommonValue(log);
                       SystemValues.AddTerminalValue(log);
                       SystemValues.AddUserValue(log);
                       WriteLogInternal(log);
                   }
               }
           });
            return task;
        }

        private static string CreateTrackId()
        {
            return Guid.NewGuid().ToString();
        }

        private static void WriteLogInternal(Dictionary<string, string> log)
        {
            CurrentLogController.AddLog(new BfLog(log));
        }

        public static Task ForceUpload()
        {
            var task = System.Threading.Tasks.Task.Factory.StartNew(() =>
           {
               if (IsPermitted)
               {
                   lock (LockObj)
                   {
                       CurrentLogController.ForceUpload();
                   }
               }
           });
            return task;
        }

        private static void updateHttpClient()
        {
            // Called under LockObj from SetProxy, so the replacement client picks up the Proxy
            // just assigned.
            if (httpClient != null)
            {
                httpClient.Dispose();
                httpClient = null;
            }
            httpClient = createHttpClient();
        }

        private static HttpClient createHttpClient()
        {
            var httpClientHandler = new HttpClientHandler();
            if (Proxy != null)
            {
                httpClientHandler.Proxy = Proxy;
                httpClientHandler.UseProxy = true;
            }
            return new HttpClient(httpClientHandler);
        }

        public static HttpClient getHttpClient()
        {
            if (httpClient == null)
            {
                httpClient = createHttpClient();
            }
            return httpClient;
        }
    }
}
