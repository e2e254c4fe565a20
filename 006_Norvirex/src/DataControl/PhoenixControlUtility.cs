/*
 * Holds shared constants for the control layer: the supported version, status type codes, status
 * values, phone book mode names and one shared capability object that reports nothing.
 */
namespace Norvirex.DataControl
{
    /// <summary>
    /// Phoenix Control use. Utilities
    /// </summary>
    public static class PhoenixControlUtility
    {
        /// <summary>
        /// Represent support phoenix version
        /// </summary>
        public const int SUPPORT_PHOENIX_VERSION = 3;
        /// <summary>
        /// The status type codes are not consecutive: 4 and 7 through 10 have no constant here.
        /// </summary>
        public const int STATUS_TYPE_DEVICEINFO = 1;
        public const int STATUS_TYPE_REMOTECOPY = 2;
        public const int STATUS_TYPE_AUTHPUBLIC = 3;
        public const int STATUS_TYPE_PJL = 5;
        public const int STATUS_TYPE_FIRMWAREUPDATE = 6;
        public const int STATUS_TYPE_MIBSETVIAPHOENIX = 11;

        /// <summary>
        /// Status values are 0, 1 and 2, kept apart from the status type codes above.
        /// </summary>
        public const int STATUS_UNSUPPORTED = 0;
        public const int STATUS_ENABLED = 1;
        public const int STATUS_DISABLED = 2;

        /// <summary>
        /// Represent NULL CAPS
        /// </summary>
        public static IBrCapabilities NULL_CAPS = new BrNullCapabilities();

        /// <summary>PhoneBookのモード：strict</summary>
        public static string PB_MODE_STRICT = "strict";
        /// <summary>PhoneBookのモード：loose</summary>
        public static string PB_MODE_LOOSE = "loose";

    }
}
