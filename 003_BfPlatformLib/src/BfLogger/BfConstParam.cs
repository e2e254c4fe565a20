/*
 * Base addresses of the release and QA log collectors, and the log format version string.
 */
namespace BfLogger
{
    public static class BfConstParam
    {
        public const string BFIRST_SERVER_BASE_URL_FOR_RELEASE = "https://logs.example/collector/1.0/";
        public const string BFIRST_SERVER_BASE_URL_FOR_QA = "https://qas.logs.example/collector/1.0/";
        public const string BFIRST_LOG_VERSION_100 = "B-First_Software_Log_1.00";
    }
}
