/*
 * Builds the installer's per-user folder paths from the home directory: cache, temp and log
 * folders under Library/Caches, and settings under Library/Application Support/<bundle id>. Only
 * the application data folder is created on demand; the other paths are returned without touching
 * the disk.
 */
using AppKit;
using Foundation;
using Installer.Common.Services;
using ObjCRuntime;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Installer.Mac.Services
{
    public class PathService : IPathService
    {
        static readonly string libraryName = "Library";
        static readonly string cachesName = "Caches";
        static readonly string vendorName = "Rendatix";
        static readonly string appName = "Installer";
        static readonly string tempName = "Temp";
        static readonly string bFirstName = "BFirst";
        static readonly string applicationSupportName = "Application Support";
        static readonly string settingFileName = "ApplicationSetting";

        [DllImport("/System/Library/Frameworks/Foundation.framework/Foundation", EntryPoint = "NSHomeDirectory")]
        public static extern IntPtr NSHomeDirectory();

        public string GetContainerDirectory()
        {
            // NSHomeDirectory through the bindings (NSFileManager.HomeDirectory): the framework
            // file that the import above names is not there to load off macOS.
            return NSFileManager.HomeDirectory;
        }

        public string GetUserTempRootPath()
        {
            // $HOME/Library/Caches
            return Path.Combine(GetContainerDirectory(), libraryName, cachesName);
        }

        public string GetUserTempAppPath()
        {
            // $HOME/Library/Caches/Rendatix.Installer
            return Path.Combine(GetUserTempRootPath(), vendorName) + "." + appName;
        }

        /// <summary>
        /// Shared parent of the Logs and BFirst folders.
        /// </summary>
        private string UserTempDataPath
        {
            // ex. $HOME/Library/Caches/Rendatix.Installer/Temp
            get { return Path.Combine(GetUserTempAppPath(), tempName); }
        }

        public string GetLogFolderPath()
        {
            // ex. $HOME/Library/Caches/Rendatix.Installer/Temp/Logs
            return Path.Combine(UserTempDataPath, "Logs");
        }

        public string GetBfirstLogFolderPath()
        {
            return Path.Combine(UserTempDataPath, bFirstName);
        }

        public string GetApplicationDataFolder()
        {
            var bundleId = NSBundle.MainBundle.BundleIdentifier;
            var applicationSupportPath = Path.Combine(GetContainerDirectory(), libraryName, applicationSupportName, bundleId);

            // Create folder if not exist
            if (!Directory.Exists(applicationSupportPath))
            {
                // CreateDirectory also creates any missing parent folders.
                Directory.CreateDirectory(applicationSupportPath);
            }

            return applicationSupportPath;
        }

        public string GetSettingFilePath()
        {
            // Calls GetApplicationDataFolder, so asking for the path also creates its folder,
            // which lets a save write the file without a directory check.
            return Path.Combine(GetApplicationDataFolder(), settingFileName);
        }
    }
}
