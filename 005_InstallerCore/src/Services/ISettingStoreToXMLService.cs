/*
 * Saves and loads ApplicationSettings; a save reports success as a bool.
 */
using Installer.Core.Models;

namespace Installer.Core.Services
{
    public interface ISettingStoreToXMLService
    {
        bool SaveApplicationSetting(ApplicationSettings param);

        ApplicationSettings LoadApplicationSetting();
    }
}
