/*
 * Builds a list of DeviceInformation from a model XML file whose root is ModelInfo. Each child of
 * the root is a series holding Model elements. ReadXml walks series, then models, reading child
 * elements through GetStringValue and GetBoolValue. Errors are logged and end with the list built
 * so far rather than an exception.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using Installer.Common.Log;
using Installer.Common.Services;
using Installer.Core.Models;

namespace Installer.Core.Services
{
    public class XmlParserService
    {
        /// <summary>
        /// IDs run across all series in document order: two models in the first series and one in
        /// the second get 1, 2 and 3. A Model under series SeriesA with ModelName X, USB YES and
        /// MobileType 1 gives ID 1, Series SeriesA, SupportUSB true, MobileType IPS and empty
        /// strings elsewhere.
        /// </summary>
        public static List<DeviceInformation> ReadXml(string xmlPath)
        {
            var logService = new LogInformationService();
            var deviceInfoList = new List<DeviceInformation>();
            // A missing file is logged twice, as error code 101 and in the general log, and yields
            // an empty list.
            if (!File.Exists(xmlPath))
            {
                logService.LogErrorInfo(ErrorCode.ErrorCode101, $"XML file not found: {xmlPath}.");
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Error, $"Error: XML file not found: {xmlPath}").Wait();
                return deviceInfoList;
            }

            try
            {
                // Load the XML document.
                XElement xmlDoc = XDocument.Load(xmlPath).Element("ModelInfo");

                // A root other than ModelInfo, including one in an XML namespace, returns an empty
                // list without logging.
                if (xmlDoc == null)
                {
                    return deviceInfoList;
                }

                int id = 0;

                // Iterate through each series
                foreach (var series in xmlDoc.Elements())
                {
                    // The series element's own name becomes Series, so any element name is
                    // accepted as a series.
                    string seriesName = series.Name.LocalName;

                    // Iterate through each model within the series
                    foreach (var model in series.Elements("Model"))
                    {
                        MobileType mobileType = MobileType.None;
                        // Only the exact strings 1 and 2 map; padding, other numbers or a missing
                        // element give None.
                        switch (GetStringValue(model, "MobileType"))
                        {
                            case "1":
                                mobileType = MobileType.IPS;
                                break;
                            case "2":
                                mobileType = MobileType.BMC;
                                break;
                            default:
                                mobileType = MobileType.None;
                                break;
                        }

                        // BSCID is stored as MDL and DeviceType as Type. A flag that is missing or
                        // unreadable becomes false.
                        var info = new DeviceInformation
                        {
                            ID = ++id, // Increment ID for each device.
                            Series = seriesName,
                            ModelName = GetStringValue(model, "ModelName"),
                            DeviceName = GetStringValue(model, "DeviceName"),
                            MDL = GetStringValue(model, "BSCID"),
                            Type = GetStringValue(model, "DeviceType"),
                            SupportUSB = GetBoolValue(model, "USB") ?? false,
                            SupportLan = GetBoolValue(model, "WiredLAN") ?? false,
                            SupportWireless = GetBoolValue(model, "WirelessLAN") ?? false,
                            SupportOptionWireless = GetBoolValue(model, "OptionWirelessLAN") ?? false,
                            IsSupportPushScan = GetBoolValue(model, "SupportPushScanTool") ?? false,
                            IsSupportHttpOverUSB = GetBoolValue(model, "SupportHttpToUsbBridge") ?? false,
                            MobileType = mobileType,
                            QRCode = GetStringValue(model, "QRCode"),
                            IsInInitDeviceBlackList = GetBoolValue(model, "NotSupportInitDevice") ?? false,
                        };

                        deviceInfoList.Add(info);
                    }
                }
            }
            catch (Exception ex)
            {
                // Devices added before the exception stay in the returned list; a load failure
                // returns it empty.
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.Exception, $"{ex}", ex).Wait();
                logService.LogErrorInfo(ErrorCode.ErrorCode101, ex.Message + ".");
            }

            return deviceInfoList;
        }

        /// <summary>
        /// Value joins the text of all descendants and is not trimmed. A missing element gives an
        /// empty string, never null.
        /// </summary>
        private static string GetStringValue(XElement parent, string elementName)
        {
            return parent.Element(elementName)?.Value ?? string.Empty;
        }

        /// <summary>
        /// Returns true, false, or null when the element is missing or its text is unrecognised.
        /// For example, " yes " gives true, "False" gives false and "1" gives null.
        /// </summary>
        private static bool? GetBoolValue(XElement parent, string elementName)
        {
            var element = parent.Element(elementName);
            if (element == null)
            {
                return null;
            }

            // Trimmed first so padding around YES or NO still matches.
            string valueStr = element.Value.Trim();
            if (string.Equals(valueStr, "YES", StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            if (string.Equals(valueStr, "NO", StringComparison.OrdinalIgnoreCase))
            {
                return false;
            }

            // Fallback in case the XML contains "true"/"false"
            if (bool.TryParse(valueStr, out bool result))
            {
                return result;
            }

            return null;
        }
    }
}
