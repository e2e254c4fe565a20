/*
 * Saves and loads ApplicationSettings as XML at the setting file path from the registered
 * IPathService, turning every failure into false or null.
 */
using AppKit;
using Foundation;
using Installer.Common.Services;
using Installer.Core.Models;
using Installer.Core.Services;
using Installer.Mac.Utilities;
using MvvmCross;
using System;

namespace Installer.Mac.Services
{
    public class SettingStoreToXMLService : ISettingStoreToXMLService
    {
        /// <summary>
        /// Resolved when the service is constructed, so IPathService must be registered in the
        /// MvvmCross container first.
        /// </summary>
        private IPathService pathService = Mvx.IoCProvider.Resolve<IPathService>();

        public bool SaveApplicationSetting(ApplicationSettings param)
        {
            try
            {
                XmlUtility.SaveToFile(pathService.GetSettingFilePath(), param, typeof(ApplicationSettings));
                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

        public ApplicationSettings LoadApplicationSetting()
        {
            try
            {
                return XmlUtility.LoadFromFile<ApplicationSettings>(pathService.GetSettingFilePath());
            }
            catch (Exception)
            {
                // Null stands for any exception while loading, so callers cannot tell one kind of
                // load failure from another.
                return null;
            }
        }
    }
}
