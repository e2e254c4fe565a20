/*
 * Checks that LogOutput writes only the entry types its XML setting file enables. It also checks
 * that a default setting file is written when none exists. Before LogOutput is created, the DI
 * containers get test doubles: one puts every folder under a fresh temp root, the other gives
 * fixed platform and user values.
 */
using System;
using System.IO;
using System.Linq;
using BfLogger;
using Elravo.Common.DI;
using Installer.Common.Log;
using PlatformInfo = Installer.Common.Services.PlatformInfo;
using UserInfo = Installer.Common.Services.UserInfo;
using Installer.Common.Services;
using Xunit;

namespace Installer.Tests.Common
{
    public class LogOutputTests
    {
        class TestPathService : IPathService
        {
            /// <summary>
            /// The container creates this service from its type, so the test passes the folder in
            /// through a static field.
            /// </summary>
            public static string Root;
            public string GetUserTempRootPath() => Root;
            public string GetUserTempAppPath() => Root;
            public string GetLogFolderPath() => Path.Combine(Root, "Log");
            public string GetContainerDirectory() => Root;
            public string GetBfirstLogFolderPath() => Root;
            public string GetSettingFilePath() => Root;
        }

        class TestEnvironmentInfo : IExecutionEnvironmentInfo
        {
            public PlatformInfo GetPlatformInfo() => new PlatformInfo("test", "1", "0", "cpu", "1GB", null);
            public UserInfo GetUserInfo() => new UserInfo("tester", "en_US", "en", "host", false);
        }

        /// <summary>
        /// Each call creates a new LogOutput and waits for both writes to finish before reading its
        /// log file.
        /// </summary>
        static string WriteCriticalAndDebug()
        {
            var log = new LogOutput();
            log.WriteAsync(LogOutput.Event.Error, "critical entry", LogOutput.TypeCritical).Wait();
            log.WriteAsync(LogOutput.Event.None, "debug entry", LogOutput.TypeDebug).Wait();
            return File.ReadAllText(log.LogFilePath);
        }

        [Fact]
        public void WritesTheTypesThatTheSettingFileEnablesAndCreatesItWhenMissing()
        {
            TestPathService.Root = Directory.CreateTempSubdirectory().FullName;
            RDI.RegisterType<IExecutionEnvironmentInfo, TestEnvironmentInfo>();
            BDI.RegisterType<IPathService, TestPathService>();
            var settingFile = Path.Combine(TestPathService.Root, "Log", "LogOutput.dat");

            var text = WriteCriticalAndDebug();
            Assert.Contains("critical entry", text);
            Assert.DoesNotContain("debug entry", text);
            // The first run writes the default setting file, with CRITICAL on and DEBUG off.
            var created = Serializer.DeserializeFromXml<LogOutput.LogOutputSettings>(settingFile);
            Assert.True(created.CRITICAL);
            Assert.False(created.DEBUG);

            // Only DEBUG is set here, and the second run shows that CRITICAL, left unset, is off.
            Serializer.SerializeAsXml(settingFile, new LogOutput.LogOutputSettings { DEBUG = true });
            // Deleting the log files keeps the second read from seeing entries from the first run.
            Directory.GetFiles(Path.GetDirectoryName(settingFile), "*.log").ToList().ForEach(File.Delete);
            text = WriteCriticalAndDebug();
            Assert.Contains("debug entry", text);
            Assert.DoesNotContain("critical entry", text);
        }
    }
}
