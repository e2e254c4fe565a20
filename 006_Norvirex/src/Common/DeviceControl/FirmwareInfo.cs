/*
 * Collects firmware IDs and versions, which can repeat in a reply, plus one spec and one model
 * string. All start empty.
 */
using System.Collections.Generic;

namespace Norvirex.Common.DeviceControl
{
    public class FirmwareInfo
    {
        public List<string> FirmID { get; set; } = new List<string>();
        public List<string> FirmVersion { get; set; } = new List<string>();
        public string Spec { get; set; } = string.Empty;
        public string Model { get; set; } = string.Empty;
    }
}
