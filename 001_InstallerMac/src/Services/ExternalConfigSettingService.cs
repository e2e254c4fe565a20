/*
 * Locates and reads an optional JSON settings file under the user's Application Support folder for
 * this bundle. Reading never throws: a missing, unreadable or malformed file yields a fresh
 * default ExternalSetting.
 */
using AppKit;
using Foundation;
using Installer.Core.Models;
using Installer.Core.Services;
using Installer.Mac;
using System.Runtime.Serialization.Json;
using System.Text;

using Path = System.IO.Path;
using File = System.IO.File;
using MemoryStream = System.IO.MemoryStream;
using Installer.Common.Services;

namespace Installer.Mac.Services
{
    public class ExternalConfigSettingService : IExternalConfigSettingService
    {
        public string GetConfigFile()
        {
            var libraryFolder = "Library";
            var applicationFolder = "Application Support";
            var fileSetting = "ExternalSettingFile";
            var bundleIdentifier = NSBundle.MainBundle.BundleIdentifier;
            
            PathService pathService = new PathService();
            var CONTAINER_DIR = pathService.GetContainerDirectory();
            
            // Example: with home /Users/u and bundle id b this gives /Users/u/Library/Application
            // Support/b/ExternalSettingFile; unlike PathService.GetApplicationDataFolder, no
            // folder is created.
            return Path.Combine(CONTAINER_DIR, libraryFolder, applicationFolder, bundleIdentifier, fileSetting);
        }

        public ExternalSetting Deserialize(string configFile)
        {
            try
            {
                if(File.Exists(configFile))
                {
                    // The text is decoded and then re-encoded as UTF-8 bytes because the
                    // serializer reads from a stream.
                    var jsonString = File.ReadAllText(configFile, Encoding.UTF8);
                    using (var vStream = new MemoryStream(Encoding.UTF8.GetBytes(jsonString)))
                    {
                        var settings = new DataContractJsonSerializer(typeof(ExternalSetting)).ReadObject(vStream) as ExternalSetting;
                        return settings;
                    }
                }
            }
            catch
            {
            }

            // default
            return new ExternalSetting();
        }

        /// <summary>
        /// Gives the same result as Deserialize and serves as the interface entry point.
        /// </summary>
        public ExternalSetting GetExternalSetting(string configFile)
        {
            return Deserialize(configFile);
        }
    }
}
