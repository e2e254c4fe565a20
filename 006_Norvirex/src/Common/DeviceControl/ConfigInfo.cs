/*
 * Result of the CONFIG query: paper names and language names, each an empty list when the reply
 * has no such array.
 */
using System.Collections.Generic;

namespace Norvirex.Common.DeviceControl
{
    public class ConfigInfo
    {
        public List<string> Papers { get; internal set; } = new List<string>();

        public List<string> Languages { get; internal set; } = new List<string>();

        public override string ToString()
        {
            return string.Format("ConfigInfo:\n  Papers={0}\n  Languages={1}", string.Join(",", Papers), string.Join(",", Languages));
        }
    }
}
