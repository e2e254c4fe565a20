/*
 * Wraps an XML setting store: settings are loaded on first access and cached, and Save writes the
 * cached object back.
 */
using Installer.Core.Models;

namespace Installer.Core.Services
{
    public class ApplicationSettingService
    {
        private readonly ISettingStoreToXMLService storeService;
        private ApplicationSettings? appSetting;
        /// <summary>
        /// Load runs only while the field is null, so later reads share one object and Save
        /// persists any changes made to it.
        /// </summary>
        public ApplicationSettings AppSetting { get { appSetting ??= Load(); return appSetting; } }

        public ApplicationSettingService(ISettingStoreToXMLService storeService)
        {
            this.storeService = storeService;
        }

        public bool Save()
        {
            return storeService.SaveApplicationSetting(AppSetting);
        }
        private ApplicationSettings Load()
        {
            // When the store returns null, default settings are used, and Save then persists them.
            return storeService.LoadApplicationSetting() ?? new ApplicationSettings();
        }
    }
}
