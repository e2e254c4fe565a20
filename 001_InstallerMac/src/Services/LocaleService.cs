/*
 * Reports the region and language of the user's current system locale; IsCanada is true only when
 * the region code is exactly CA.
 */
using Foundation;
using Installer.Core.Services;
using Installer.Mac;

namespace Installer.Mac.Services
{
    public class LocaleService : ILocaleService
    {
        public string GetCountryCode()
        {
            return NSLocale.CurrentLocale.CountryCode;
        }

        public string GetLanguageCode()
        {
            return NSLocale.CurrentLocale.LanguageCode;
        }

        public bool IsCanada()
        {
            return NSLocale.CurrentLocale.CountryCode == "CA";
        }
    }
}
