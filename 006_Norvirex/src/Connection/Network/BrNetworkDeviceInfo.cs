/*
 * Holds what is known about one networked printer: identity strings, MAC addresses, connection
 * kind, and a set of feature flags and counts. The constructor fills every string property with ""
 * and the MAC list with an empty list, so readers can test the strings with IsNullOrEmpty and walk
 * the list without null checks, unless a setter later stores null. Equality and hashing look at
 * IPAddress alone. Instances can therefore serve as keys in hash-based collections, where one
 * address stands for one device.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.Runtime.Serialization.Json;
using Norvirex.Common;
using Norvirex.Common.Device;
using Newtonsoft.Json;

namespace Norvirex.Connection.Network
{
    public class BrNetworkDeviceInfo
    {
        // Device Information
        public string ModelName { get; set; }
        public string VendorName { get; set; }
        public string SerialNumber { get; set; }
        public string Location { get; set; }
        public string NodeName { get; set; }
        public string IPAddress { get; set; }
        public string MACAddress { get; set; }

        public List<string> AllNICMacAddresses { get; set; }

        public bool IsWiredLanConnection { get; set; }

        // Printer Functionality
        public BrPrinterModelType PrinterType { get; set; }
        public bool PrintSupport { get; set; }
        public bool ScanSupport { get; set; }
        public bool FaxSupport { get; set; }
        public bool DataControlSupport { get; set; }
        public bool QueryControlSupport { get; set; }
        public bool WorkflowSupport { get; set; }
        public bool RemoteCopySupport { get; set; }
        public bool StatusViaHttpSupport { get; set; }
        public bool BOCLogSupport { get; set; }
        public bool MIBSetViaPhoenixSupport { get; set; }
        public int NumberOfButtonsForButtonRegistration { get; set; }
        public bool SupportIPS { get; set; }
        public int BolAuthPanelType { get; set; }
        public bool FirmwareUpdateViaPhoenixSupport { get; set; }
        public bool PjlViaPhoenixSupport { get; set; }

        /// <summary>
        /// PrinterType and SupportIPS are not assigned here and keep their type defaults.
        /// </summary>
        public BrNetworkDeviceInfo()
        {
            ModelName = "";
            VendorName = "";
            SerialNumber = "";
            Location = "";
            NodeName = "";
            IPAddress = "";
            MACAddress = "";
            PrintSupport = false;
            ScanSupport = false;
            FaxSupport = false;
            DataControlSupport = false;
            QueryControlSupport = false;
            AllNICMacAddresses = new List<string>();
            WorkflowSupport = false;
            RemoteCopySupport = false;
            StatusViaHttpSupport = false;
            BOCLogSupport = false;
            MIBSetViaPhoenixSupport = false;
            IsWiredLanConnection = false;
            NumberOfButtonsForButtonRegistration = 0;
            BolAuthPanelType = 0;
            FirmwareUpdateViaPhoenixSupport = false;
            PjlViaPhoenixSupport = false;
        }

        /// <summary>
        /// Two instances are equal when their IPAddress strings match exactly, using ordinal,
        /// case-sensitive comparison, whatever the other properties hold. Two instances whose
        /// IPAddress is null or empty on both sides are also equal. An empty address never equals a
        /// filled one, in either direction. Any exception inside yields false.
        /// </summary>
        public override bool Equals(object obj)
        {
            try
            {
                if (System.Object.ReferenceEquals(obj, this))
                {
                    return true;
                }
                if (obj == null || this == null)
                {
                    return false;
                }
                if (!(obj is BrNetworkDeviceInfo))
                {
                    return false;
                }

                var compareTarget = (BrNetworkDeviceInfo)obj;

                if (String.IsNullOrEmpty(compareTarget.IPAddress))
                {
                    return (String.IsNullOrEmpty(IPAddress));
                }
                if (String.IsNullOrEmpty(IPAddress))
                {
                    return false;
                }
                if (IPAddress.Equals(compareTarget.IPAddress))
                {
                    return true;
                }
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Matches Equals: equal addresses give equal hashes. Every instance with a null or empty
        /// address hashes to 0, the same group that Equals treats as one value.
        /// </summary>
        public override int GetHashCode()
        {
            if (!String.IsNullOrEmpty(IPAddress))
            {
                return IPAddress.GetHashCode();
            }
            return 0;
        }
    }
}
