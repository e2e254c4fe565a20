/*
 * Info.plist key names read from a macOS app bundle, plus the pattern used to show its version.
 */
namespace Installer.Core.Const
{
    public class AppConst
    {
        public static readonly string BundleNameKey = "CFBundleName";
        /// <summary>
        /// With the arguments 2.1 and 45, this pattern gives "2.1 (45)".
        /// </summary>
        public static readonly string VersionFormat = "{0} ({1})";
        public static readonly string VersionKey = "CFBundleShortVersionString";
        public static readonly string BuildKey = "CFBundleVersion";
        public static readonly string CopyrightKey = "NSHumanReadableCopyright";
    }
}
