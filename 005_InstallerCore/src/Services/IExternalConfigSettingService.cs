/*
 * Reads an ExternalSetting from the given configuration file path.
 */
using Installer.Core.Models;

namespace Installer.Core.Services
{
    public interface IExternalConfigSettingService
    {
        ExternalSetting GetExternalSetting(string configFile);
    }
}
