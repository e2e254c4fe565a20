/*
 * Calls the non-public GetAgreementID through reflection to check how an agreement's document ID
 * is chosen for a culture. pt-BR has its own entry, fr-CA falls back to the French entry, and
 * en-GB falls back to en-US.
 */
using System.Globalization;
using System.Reflection;
using Installer.Core.Services;
using Xunit;

namespace Installer.Tests.Core
{
    public class LicenseAgreementManageServiceTests
    {
        [Fact]
        public void DocumentIdIsPickedByExactCultureThenLanguageThenEnUs()
        {
            var service = new LicenseAgreementManageService();
            // If GetAgreementID is renamed or its parameters change, GetMethod returns null and
            // the first Invoke throws.
            var getId = typeof(LicenseAgreementManageService).GetMethod("GetAgreementID", BindingFlags.NonPublic | BindingFlags.Instance);
            string Id(AgreementType type, string culture) => (string)getId.Invoke(service, new object[] { type, new CultureInfo(culture) });

            Assert.Equal("BILET0033-001-00PT-BR", Id(AgreementType.EULA, "pt-BR"));
            Assert.Equal("BILPP0064-001-00FR-FR", Id(AgreementType.PP, "fr-CA"));
            Assert.Equal("BILPP0065-001-00EN-US", Id(AgreementType.ICC, "en-GB"));
        }
    }
}
