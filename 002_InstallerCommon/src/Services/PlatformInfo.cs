/*
 * Holds a snapshot of host platform details set once in the constructor. ToString renders one
 * "Name: value" line for each field.
 */
using System.Collections.Generic;

namespace Installer.Common.Services
{
    public class PlatformInfo
    {
        public string PlatformName { get; private set; }
        public string MajorVersion { get; private set; }
        public string MinorVersion { get; private set; }
        public string CPUName { get; private set; }
        public string MemorySize { get; private set; }
        /// <summary>
        /// Keeps the list reference that was passed in. The private setter blocks reassignment
        /// only, so changes the caller makes to the list still show up here.
        /// </summary>
        public List<string> MacAddressList { get; private set; }

        public PlatformInfo(string platformName, string majorVersion, string minorVersion, string cpuName, string memorySize, List<string> macAddressList)
        {
            PlatformName = platformName;
            MajorVersion = majorVersion;
            MinorVersion = minorVersion;
            CPUName = cpuName;
            MemorySize = memorySize;
            MacAddressList = macAddressList;
        }


        public override string ToString()
        {
            var builder = new System.Text.StringBuilder();
            builder.AppendLine("PlatformName: " + PlatformName);
            builder.AppendLine("MajorVersion: " + MajorVersion);
            builder.AppendLine("MinorVersion: " + MinorVersion);
            builder.AppendLine("CPUName: " + CPUName);
            builder.AppendLine("MemorySize: " + MemorySize);
            // Each entry is followed by a comma, so a list of x and y gives "x,y,". A null list
            // leaves the line empty after its label.
            builder.Append("MacAddressList: ");
            if (MacAddressList != null)
            {
                foreach (string str in MacAddressList)
                {
                    builder.Append(str + ",");
                }
            }

            // Ends with a newline, so the text can be appended directly ahead of the next section.
            builder.Append(System.Environment.NewLine);

            return builder.ToString();
        }
    }
}
