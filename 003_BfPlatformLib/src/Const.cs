/*
 * Shared constants: directory names under the log base directory, timestamp formats used when
 * renaming and compressing log files, the multipart field names and upload path for the collector,
 * and the marker string that UploadManager replaces with the address returned by the ping call.
 */
namespace BfPlatformLib
{
    public class Const
    {
        // 定数宣言
        public static readonly string CO_UNKNOWN_IP = "Unknown";
        public static readonly string CO_DIRECTORY = "ExampleVendor";
        public static readonly string CO_LOG_DIRECTORY = "BfLog";
        public static readonly string CO_READY_DIRECTORY = "ready";

        public static readonly string CO_TIMESTAMP_SAPARATOR = ".";
        public static readonly string CO_FILE_TIMESTAMP_FORMAT = "yyyyMMddHHmmssfff";
        /// <summary>
        /// Same pattern as CO_FILE_TIMESTAMP_FORMAT with a leading dot, so the result can be
        /// appended directly to a file name.
        /// </summary>
        public static readonly string CO_GZ_DATETIME_NOEXT_FORMAT = ".yyyyMMddHHmmssfff";
        public static readonly string CO_GZIP_EXT = ".gz";

        /// <summary>HTTP送信：正常終了</summary>
        public static readonly int CO_OK = 200;
        /// <summary>HTTP送信：：path</summary>
        public static readonly string CO_CLIENT_ID = "clientId";
        public static readonly string CO_FILE = "file";
        public static readonly string CO_UPLOAD_PATH = "file/";

        // 置き換え対象文字列
        public static readonly string RE_REPLACE_TARGET = "___IPADDRESS_FOR_REPLACE___";

    }
}
