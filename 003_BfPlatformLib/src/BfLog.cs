/*
 * Collects string key/value pairs for one log record in a private dictionary and serializes them
 * as a single JSON object through Json.NET. Both constructor copying and Add use Dictionary.Add,
 * so a key already present throws.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;

namespace BfPlatformLib
{
    public class BfLog
    {
        Dictionary<string, string> mLog = new Dictionary<string, string>();

        public BfLog() { }

        public BfLog(Dictionary<string, string> log)
        {
            // The pairs are copied one by one, so later Add calls change this record's dictionary
            // and not the caller's.
            for (int i = 0; i < log.Count; i++)
            {
                var kvp = log.ElementAt(i);
                mLog.Add(kvp.Key, kvp.Value);
            }
        }

        public void Add(Dictionary<string, string> log)
        {

            for (int i = 0; i < log.Count; i++)
            {
                var kvp = log.ElementAt(i);
                mLog.Add(kvp.Key, kvp.Value);
            }

        }

        public void Add(string key, string value)
        {
            mLog.Add(key, value);
        }

        public string ToJson()
        {
            return JsonConvert.SerializeObject(mLog);
        }

    }
}
