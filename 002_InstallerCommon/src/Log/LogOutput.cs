/*
 * Writes text log entries to a local file named by its creation time, and forwards key/value
 * dictionaries to an external logging library when one is registered. GetInstance lazily creates
 * one shared instance. Its constructor starts a background task that reads or creates an XML
 * settings file to set the OutputFlag bit mask, and then writes the log file header. Each entry
 * write checks its type against OutputFlag, waits for that task to finish, and appends under a
 * one-slot semaphore so that concurrent entries don't interleave. Entry writes swallow their own
 * failures.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using BfLogger;
using Installer.Common.Services;
using Newtonsoft.Json;

namespace Installer.Common.Log
{
    public class LogOutput: DisposableBase
    {
        /// <summary>
        /// Shared instance used by all the static helpers. It is filled on the first GetInstance
        /// call.
        /// </summary>
        private static LogOutput logOutput;

        // Execution environment info interface.
        private IExecutionEnvironmentInfo env;

        // BfPlatformLib Interface
        private IBfPlatformLib? bfirstLib;

        // Path service interface.
        private IPathService pathService;

        // Encoding.
        private Encoding Encoding = Encoding.UTF8;

        // Log File Path.
        private string logFilePath = String.Empty;

        // Initialize task.
        private Task initializeTask;

        // Exclusive control.
        private SemaphoreSlim sem = new SemaphoreSlim(1);

        // Disposal flag.
        private bool disposed;

        /// <summary>
        /// Each type is a separate bit, so OutputFlag can enable several at once. An entry is kept
        /// when type AND OutputFlag is nonzero: TypeDebug 0x0002 against a flag of 0x000A gives
        /// 0x0002, so it is written.
        /// </summary>
        public const uint TypeMethodTrace = 0x0001;      // Operation Log
        public const uint TypeDebug = 0x0002;            // Debug Log
        public const uint TypeAnalysis = 0x0004;         // Action Log
        public const uint TypeCritical = 0x0008;         // Error Log
        public const uint TypeExternalModule = 0x0010;   // B-First
        /// <summary>
        /// Info has the same value as TypeAnalysis, so Info entries also get the category, action
        /// and label block.
        /// </summary>
        public const uint Info = TypeAnalysis;           // Type of the Info events' messages

        /// <summary>
        /// Only the member name is written, on the "Event:" line. None suppresses that line
        /// entirely.
        /// </summary>
        public enum Event
        {
            None,
            Start,
            End,
            Callback,
            Exception,
            Error,
            App,
            Information,
            Trace,
            ERR,
            Debug,
            Info,
            Begin,
            TraceCommand,
            RuntimeError,
            SystemError,
            Event_WriteInstallerInfoToLog
        }

        /// <summary>
        /// LogOutput Settings
        /// </summary>
        [DataContract]
        public class LogOutputSettings
        {
            /// <summary>
            /// Each boolean maps to one output type bit. DataContract and DataMember let Serializer
            /// round-trip the settings as XML.
            /// </summary>
            [DataMember]
            public bool METHODTRACE;
            [DataMember]
            public bool DEBUG;
            [DataMember]
            public bool CRITICAL;
            [DataMember]
            public bool ANALYSIS;
            [DataMember]
            public bool EXTERNALMODULE;         // B-First
        }

        /// <summary>
        /// Starts as TypeCritical and is replaced by UpdateOutputFlag on the background task. Reads
        /// made before that task finishes can still see the default.
        /// </summary>
        public virtual uint OutputFlag
        {
            get;
            set;
        }

        /// <summary>
        /// Empty until CreateLogFile has run.
        /// </summary>
        public string LogFilePath
        {
            get { return logFilePath; }
        }

        /// <summary>
        /// Construction returns before the settings file or log file exist, because both are
        /// handled on the thread pool. A resolve failure is swallowed and leaves initializeTask
        /// null. In that case WriteAsync skips its early filter, and WaitInitialization returns at
        /// once.
        /// </summary>
        public LogOutput()
        {
            OutputFlag = TypeCritical;
            try
            {
                env = Elravo.Common.DI.RDI.Resolve<IExecutionEnvironmentInfo>();

                this.pathService = BDI.Resolve<IPathService>();

                // The external library is optional. Without it bfirstLib stays null, and the
                // dictionary writes, the user and device setters and ForceUpload all do nothing.
                if (BDI.IsRegistered<IBfPlatformLib>())
                {
                    this.bfirstLib = BDI.Resolve<IBfPlatformLib>();
                }

                // Update Output Flags.
                initializeTask = Task.Run(() =>
                {
                    // Update OutputFlag.
                    UpdateOutputFlag();
                    // Runs after UpdateOutputFlag on the same task, so waiting on initializeTask
                    // covers both the flag and the file header.
                    CreateLogFile();
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Names the file by the local time in yyyyMMddHHmmss form and writes a header with the
        /// time in "r" format, platform info and user info. FileMode.Create truncates a file of the
        /// same name, so two creations within one second share a file.
        /// </summary>
        private void CreateLogFile()
        {
            var now = DateTime.Now;
            var fileName = $"{now.ToString("yyyyMMddHHmmss")}.log";

            // logFolder.
            var logFolder = pathService.GetLogFolderPath();

            if (!Directory.Exists(logFolder))
            {
                Directory.CreateDirectory(logFolder);
            }

            logFilePath = Path.Combine(logFolder, fileName);
            if (string.IsNullOrEmpty(logFilePath))
            {
                // Return if the log file path is not set.
                return;
            }

            using (Stream stream = File.Open(logFilePath, FileMode.Create, FileAccess.ReadWrite))
            {
                using (StreamWriter writer = new StreamWriter(stream, this.Encoding))
                {
                    var builder = new StringBuilder();
                    builder.AppendLine("[DateTime]");
                    builder.AppendLine(now.ToString("r"));
                    builder.AppendLine("[PlatformInfo]");
                    // Append is used instead of AppendLine because these texts end with their own
                    // newline, as PlatformInfo.ToString and UserInfo.ToString do. A null env
                    // leaves the section empty.
                    builder.Append(env?.GetPlatformInfo().ToString());
                    builder.AppendLine("[UserInfo]");
                    builder.Append(env?.GetUserInfo().ToString());
                    writer.Write(builder.ToString());
                }
            }
        }

        /// <summary>
        /// If the settings file exists, OutputFlag is rebuilt from zero using its five booleans, so
        /// a file with all values false disables every type. If the file is missing, the current
        /// flag is written out as a new file, so later runs read the same setting back.
        /// </summary>
        private void UpdateOutputFlag()
        {
            var settingFile = GetSettingFileName();
            try
            {
                if (File.Exists(settingFile))
                {
                    // Example: a file with CRITICAL and DEBUG set to true gives 0x0008 | 0x0002 =
                    // 0x000A.
                    OutputFlag = 0x00000000;
                    var logOutputSettings = Deserialize<LogOutputSettings>(settingFile);
                    if (logOutputSettings.ANALYSIS == true)
                    {
                        OutputFlag |= TypeAnalysis;
                    }

                    if (logOutputSettings.CRITICAL == true)
                    {
                        OutputFlag |= TypeCritical;
                    }

                    if (logOutputSettings.DEBUG == true)
                    {
                        OutputFlag |= TypeDebug;
                    }

                    if (logOutputSettings.METHODTRACE == true)
                    {
                        OutputFlag |= TypeMethodTrace;
                    }

                    if (logOutputSettings.EXTERNALMODULE == true) // B-First
                    {
                        OutputFlag |= TypeExternalModule;
                    }
                }
                else
                {
                    // On a first run the flag is still TypeCritical, so the new file has only
                    // CRITICAL set to true.
                    LogOutputSettings settings = new LogOutputSettings();
                    if ((OutputFlag & TypeAnalysis) != 0)
                    {
                        settings.ANALYSIS = true;
                    }

                    if ((OutputFlag & TypeCritical) != 0)
                    {
                        settings.CRITICAL = true;
                    }

                    if ((OutputFlag & TypeDebug) != 0)
                    {
                        settings.DEBUG = true;
                    }

                    if ((OutputFlag & TypeMethodTrace) != 0)
                    {
                        settings.METHODTRACE = true;
                    }

                    if ((OutputFlag & TypeExternalModule) != 0)     // B-First
                    {
                        settings.EXTERNALMODULE = true;
                    }

                    Serialize<LogOutputSettings>(settingFile, settings);
                }
            }
            catch (Exception)
            {
                // A malformed or unreadable settings file falls back to critical-only output.
                OutputFlag = TypeCritical;
            }
        }

        #region  Xml
        /// <summary>
        /// Thin wrappers over Serializer that rethrow any failure unchanged, so UpdateOutputFlag's
        /// catch can handle it.
        /// </summary>
        public void Serialize<T>(string filename, T obj)
        {
            try
            {
#pragma warning disable CS0612 // S2097 mask Sonar Qube warnings.
                Serializer.SerializeAsXml(filename, obj);
#pragma warning restore  CS0612
            }
            catch
            {
                throw;
            }
        }

        public T Deserialize<T>(string filename)
        {
            try
            {
#pragma warning disable CS0612 // S2097 mask Sonar Qube warnings.
                return Serializer.DeserializeFromXml<T>(filename);
#pragma warning restore  CS0612
            }
            catch
            {
                throw;
            }
        }
        #endregion

        //Virtual function to be referenced externally
        /// <summary>
        /// Ruturn Setting File Name (Virtual)
        /// </summary>
        /// <returns>Setting File Name (Virtual)</returns>
        protected virtual string GetSettingFileName()
        {
            // The settings file sits in the log folder and is named after the runtime type, so a
            // subclass gets its own file; this class uses LogOutput.dat. The folder is created on
            // demand.
            var logFolder = pathService.GetLogFolderPath();

            if (!Directory.Exists(logFolder))
            {
                Directory.CreateDirectory(logFolder);
            }

            var settingFile = string.Concat(this.GetType().Name, ".dat");

            return Path.Combine(logFolder, settingFile);
        }

        /// <summary>
        /// Creates the shared instance on the first call and returns that same instance afterwards.
        /// </summary>
        public static LogOutput GetInstance()
        {
            var current = logOutput ??= new LogOutput();

            logOutput = current;
            return current;
        }

        /// <summary>
        /// Packs its arguments into an array for the objects parameter. An object[] passed to oc
        /// goes straight through as the same array and is not wrapped again.
        /// </summary>
        public static object[] ObjectContainer(params object[] args)
        {
            return args;
        }

        public static object[] oc(params object[] args)
        {
            return ObjectContainer(args);
        }

        public void SetBFirstOperationLogUserInfo(string appLaunchMode = "normal",
                                                         string appUserStatus = "--------",
                                                         string deviceName = "",
                                                         string deviceSerialNo = "")
        {
            // Forwards to the external library when it is registered; otherwise the call has no
            // effect.
            bfirstLib?.SetUserValue(appLaunchMode, appUserStatus, deviceName, deviceSerialNo);
        }

        public void SetBFirstOperationLogDeviceInfo(string deviceName = "", string deviceSerialNo = "")
        {
            bfirstLib?.SetDeviceValue(deviceName, deviceSerialNo);
        }

        /// <summary>
        /// Asynchronously writes a log.
        /// </summary>
        /// <param name="log">Log dictionary.</param>
        /// <returns>object.</returns>
        public static async Task LogWriteAsync(Dictionary<string, string> log)
        {
            // The copy lets the local entry below record the contents as they were passed in, even
            // if the caller's dictionary changes while the library write runs.
            var logSnapshot = new Dictionary<string, string>(log);

            await GetInstance().WriteAsync(log).ConfigureAwait(false);

            // Also records the dictionary locally under TypeExternalModule. That entry is written
            // only when EXTERNALMODULE is enabled in the settings file.
            await GetInstance().WriteAsync(
                   Event.None,
                   "BFirst Log ",
                   TypeExternalModule,
                   objects: oc(logSnapshot)).ConfigureAwait(false);
        }

        /// <summary>
        /// Asynchronously writes a log.
        /// </summary>
        public async Task WriteAsync(Dictionary<string, string> log)
        {
            // Runs the library call on the thread pool and discards its exceptions, so a failing
            // library cannot fail the caller.
            await Task.Run(() =>
            {
                try
                {
                    bfirstLib?.WriteLog(log);
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// Asynchronously Force Upload.
        /// </summary>
        /// <returns>object.</returns>
        public static async Task LogForceUpload()
        {
            await GetInstance().ForceUpload();
        }

        /// <summary>
        /// Asynchronously Force Upload.
        /// </summary>
        public async Task ForceUpload()
        {
            // Unlike WriteAsync, this does not catch exceptions from the library, so they reach
            // the awaiting caller.
            await Task.Run(() =>
            {
                this.bfirstLib?.ForceUpload();
            });
        }
        /// <summary>
        /// Asynchronously writes a log.
        /// </summary>
        /// <param name="logEvent">Event type.</param>
        /// <param name="message">What you want to record.</param>
        /// <param name="type">Log type.</param>
        /// <param name="errorInfo">Exception.</param>
        /// <param name="objects">Arbitrary objects that must be logged.</param>
        /// <param name="callerFilePath">callerFilePath.</param>
        /// <param name="callerMethod">callerMethod.</param>
        /// <param name="callerLineNumber">callerLineNumber.</param>
        /// <returns>object.</returns>
        public static async Task LogWriteAsync(Event logEvent, string message, uint type = TypeCritical, string errorInfo = null, object[] objects = null,
            string category = "", string action = "", string label = "", int mainValue = 0, int subValue = 0,
                                         [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMethod = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            // The caller attributes are captured here and passed on explicitly, so the entry names
            // the original caller rather than this method.
            await GetInstance().WriteAsync(logEvent, message, type, errorInfo, objects, category, action, label, mainValue, subValue, callerFilePath, callerMethod, callerLineNumber)
                .ConfigureAwait(false);
        }

        /// <summary>
        /// Writes the exception as error info, under the critical type.
        /// </summary>
        public Task WriteAsync(Event logEvent, string message, Exception errorInfo,
                                         [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMethod = "", [CallerLineNumber] int callerLineNumber = 0)
            => WriteAsync(logEvent, message, TypeCritical, errorInfo?.ToString(), callerFilePath: callerFilePath, callerMethod: callerMethod, callerLineNumber: callerLineNumber);

        /// <summary>
        /// Asynchronously writes a log.
        /// </summary>
        /// <param name="logEvent">Event type.</param>
        /// <param name="message">What you want to record.</param>
        /// <param name="type">Log type.</param>
        /// <param name="errorInfo">Exception.</param>
        /// <param name="objects">Arbitrary objects that must be logged.</param>
        /// <param name="callerFilePath">callerFilePath.</param>
        /// <param name="callerMethod">callerMethod.</param>
        /// <param name="callerLineNumber">callerLineNumber.</param>
        public async Task WriteAsync(Event logEvent, string message, uint type = TypeCritical, string errorInfo = null, object[] objects = null,
            string category = "", string action = "", string label = "", int mainValue = 0, int subValue = 0,
                                         [CallerFilePath] string callerFilePath = "", [CallerMemberName] string callerMethod = "", [CallerLineNumber] int callerLineNumber = 0)
        {
            // Once initialization has finished the flag is final, so an unwanted type returns
            // without queuing any work. Before that point, the same check is repeated inside the
            // task after waiting.
            if (initializeTask != null && initializeTask.IsCompleted)
            {
                if ((OutputFlag & type) == 0)     // Not Log Output Target
                {
                    // This method is not required. (Exit)
                    return;
                }
            }

            // Output log.
            await Task.Run(async () =>
           {
               // Tracks whether the semaphore was taken, so the finally block releases only what
               // this call acquired. Nothing is released when the type is filtered out or when
               // waiting throws.
               bool locked = false;
               try
               {
                   // Wait for initialization to complete.
                   this.WaitInitialization();

                   // The lock is taken only for entries that pass the filter, and it is held until
                   // the file append completes.
                   if ((OutputFlag & type) != 0)      // Log Output Target
                   {
                       // When writing to the file, acquire a lock, and then write.
                       this.sem.Wait();
                       locked = true;

                       // Recreates the file when it is missing, for example after a deleted file
                       // or a failed initialization. The new file takes its name from the current
                       // time.
                       if (!File.Exists(logFilePath))
                       {
                           CreateLogFile();
                       }

                       StringBuilder strBuf = new StringBuilder();

                       strBuf.AppendLine(GetSeparator('*'));

                       strBuf.AppendLine(string.Format("Caller File: {0} l.{1}", Path.GetFileName(callerFilePath), callerLineNumber) );
                       strBuf.AppendLine("Method: " + callerMethod);
                       if (logEvent != Event.None)
                       {
                           strBuf.AppendLine("Event: " + logEvent.ToString());
                       }

                       strBuf.AppendLine("Message: " + message);
                       strBuf.AppendLine("OutputTypeFlag: 0x" + type.ToString("x4"));

                       // Only an exact TypeAnalysis (or Info) type adds the analytics fields. A
                       // combined mask such as 0x0006 skips them, even though the entry may still
                       // be written.
                       if (type == TypeAnalysis)  // Analytical log.
                       {
                           strBuf.AppendLine("Category: " + category);
                           strBuf.AppendLine("Action: " + action);
                           strBuf.AppendLine("Label: " + label);
                           strBuf.AppendLine("MainValue: " + mainValue.ToString());
                           strBuf.AppendLine("SubValue: " + subValue.ToString());
                       }

                       strBuf.AppendLine("Time: " + DateTime.Now.ToString());
                       if (errorInfo != null)
                       {
                           strBuf.AppendLine("ErrorInfo:");
                           strBuf.AppendLine(errorInfo.ToString());
                       }

                       // Each object is written as its type name, an indented JSON form and its
                       // ToString text, separated by lines of characters. A null element gets a
                       // notice instead.
                       if (objects != null)
                       {
                           foreach (var obj in objects)
                           {
                               strBuf.AppendLine(GetSeparator('='));
                               var strBuf2 = new StringBuilder();
                               if (obj != null)
                               {
                                   strBuf2.AppendLine("    [ClassName: " + obj.GetType().Name + "]");
                                   strBuf2.AppendLine("JSON");
                                   strBuf2.AppendLine(JsonConvert.SerializeObject(obj, Formatting.Indented));
                                   strBuf2.AppendLine(GetSeparator('-', 76));
                                   strBuf2.AppendLine("ToString()");
                                   strBuf2.Append(obj.ToString());
                               }
                               else
                               {
                                   strBuf2.AppendLine("    Null object is passed");
                               }

                               // Indents every line after the first by four spaces. The first line
                               // already carries its own indent, and "JSON" becomes "    JSON".
                               strBuf2.Replace(Environment.NewLine, Environment.NewLine + "    ");
                               strBuf.AppendLine(strBuf2.ToString());
                           }

                           strBuf.AppendLine(GetSeparator('='));
                       }

                       // Awaited while the semaphore is still held, so this append finishes before
                       // another entry can start.
                       await WriteLog(strBuf.ToString()).ConfigureAwait(false);
                   }
               }
               catch (Exception)
               {
               }
               finally
               {
                   if (locked)
                   {
                       this.sem.Release();
                   }
               }
           }).ConfigureAwait(false);
        }

        /// <summary>
        /// Opens the file in append mode for each entry and closes it afterwards, so the file is
        /// not held open between entries.
        /// </summary>
        private async Task WriteLog(string str)
        {
            using (Stream stream = File.Open(this.logFilePath, FileMode.Append, FileAccess.Write))
            {
                using (StreamWriter writer = new StreamWriter(stream, this.Encoding))
                {
                    stream.Seek(0, SeekOrigin.End);
                    await writer.WriteAsync(str).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Returns count copies of ch; a zero or negative count gives an empty string. The
        /// 76-character rule inside object blocks reaches 80 columns after the four-space indent.
        /// </summary>
        private string GetSeparator(char ch, int count = 80)
        {
            var builder = new StringBuilder();

            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    builder.Append(ch);
                }
            }

            return builder.ToString();
        }

        /// <summary>
        /// Blocks a thread-pool thread until initialization ends. If that task faulted, Wait throws
        /// AggregateException, which WriteAsync swallows, and the entry is dropped.
        /// </summary>
        private void WaitInitialization()
        {
            if (this.initializeTask != null && !this.initializeTask.IsCompleted)
            {
                this.initializeTask.Wait();
            }
        }

        /// <summary>
        /// Disposes the semaphore only on an explicit Dispose call. The disposed flag turns
        /// repeated calls into no-ops.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                // If already discarded, return.
                return;
            }

            if (disposing)
            {
                // Free all unmanaged and managed resources.
                if (this.sem != null)
                {
                    this.sem.Dispose();
                }
            }

            // Set the successfully discarded flag.
            this.disposed = true;
        }
    }
}
