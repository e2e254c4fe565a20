/*
 * Install and bundle locations. The first two are absolute paths; the rest begin at Contents and
 * must be joined to an app bundle root before use.
 */
namespace Installer.Core.Const
{
    public class ConstForPath
    {
        public const string IPSAppPath = "/Applications/Vendor iPrint&Scan.app";

        public const string HttpOverUsbBridgeAppPath = "/Library/Printers/Vendor/Utilities/Server/HttpToUsbBridge.app";

        public const string WlanAppPath = "Contents/Resources/WlanSetupWizard/SetupWizard.app/Contents/MacOS/SetupWizard";

        public const string BrotherDriverPath = "Contents/Resources/Installer/VendorDrivers.pkg";

        public const string LicenseFolder = "Contents/Resources/License";

        public const string QRCodePath = "Contents/Resources/QRCode";

        /// <summary>
        /// This is a single file, whereas the license and QR code entries name folders.
        /// </summary>
        public const string ModelInfoPath = "Contents/Resources/ModelInfo.xml";
    }
}
