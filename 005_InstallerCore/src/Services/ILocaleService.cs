/*
 * Reports locale country and language codes, plus a Canada check.
 */
namespace Installer.Core.Services
{
    public interface ILocaleService
    {
        bool IsCanada();

        string GetCountryCode();

        string GetLanguageCode();
    }
}
