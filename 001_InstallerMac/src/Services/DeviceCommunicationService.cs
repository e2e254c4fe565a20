/*
 * Reads setup and capability values from a device over a USB print port or over SNMP, and reads or
 * changes a group of logging-related settings over the network. For USB, MakeGetPMLString wraps
 * one PJL DMINFO request per OID between two PJL_UEL sequences. PMLGetValues then writes that
 * request, reads until the port goes quiet, and parses each reply unit through DmInfoParam;
 * GetUSBDeviceInfo and the USB GetDeviceInitCompleted turn those values into flags. For network
 * devices the MIB query objects held in fields are evaluated through an SNMP client and read back
 * right after evaluation. GetDeviceInfo chooses the path by connection type, and a per-instance
 * semaphore lets only one USB exchange run at a time.
 */
using Norvirex.Common.DeviceControl;
using Installer.Core.Models;
using Installer.Common.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Linq;
using Installer.Core.Services;
using Norvirex.Connection.Network;
using Norvirex.DataControl;
using System.Collections;
using System.Threading;
using Installer.Common.Log;

namespace Installer.Mac.Services
{
    /// <summary>
    /// Every public query returns a tuple whose first item is an error flag. Several paths fill
    /// defaults (null, false or empty) for a missing value instead of raising that flag, so the
    /// other items are best-effort readings.
    /// </summary>
    public class DeviceCommunicationService : IDeviceCommunicationService
    {
        /// <summary>
        /// device comunnication parameters.
        /// </summary>
        private readonly string PJL_UEL = "\x1b%-12345X";

        // Time taken for data communication time[mS]
        private int TimeOutTime = 1000;
        /// <summary>
        /// Get PML command parameters
        /// </summary>
        private readonly String PJL_PML = "@PJL DMINFO ASCIIHEX=\"{0}\"";
        /// <summary>
        /// Command line feed code
        /// </summary>
        private readonly string EndLine = "\r\n";
        /// <summary>
        /// phoenix control 
        /// </summary>
        private BrOID.OID_PhoenixSupport _oidPhoenixSupport = new BrOID.OID_PhoenixSupport();
        /// <summary>
        /// These Phoenix objects are evaluated only by SetBocLogStatus, to decide whether settings
        /// go through Phoenix control or through plain SNMP sets.
        /// </summary>
        private BrOID.OID_PhoenixVersion _oidPhoenixVersion = new BrOID.OID_PhoenixVersion();
        private BrOID.OID_PhoenixCapabilityType _oidPhoenixCapabilityType = new BrOID.OID_PhoenixCapabilityType();
        private BrOID.OID_PhoenixCapabilityStatus _oidPhoenixCapabilityStatus = new BrOID.OID_PhoenixCapabilityStatus();

        /// <summary>
        /// These query objects are shared fields, so every SNMP call re-evaluates the same
        /// instances and reads their values straight after EvaluateOIDs. Their Mib.Original strings
        /// also serve as the OID keys for USB requests and for the USB result dictionary.
        /// </summary>
        private BrOID.OID_BOCSupport _oidBOCSupport = new BrOID.OID_BOCSupport();
        private BrOID.OID_SupportIPS _oidSupportIPS = new BrOID.OID_SupportIPS();
        private OID_DeviceInitSetupCompleted _oidDeviceInitSetupCompleted = new OID_DeviceInitSetupCompleted();
        private OID_FirmwareDescription _oidFirmwareInfo = new OID_FirmwareDescription();

        /// <summary>
        /// Lets one USB PML exchange run at a time per instance; PMLGetValues waits up to 60
        /// seconds for it and releases it only if it acquired it.
        /// </summary>
        private SemaphoreSlim semaphore = new(1, 1);
        public DeviceCommunicationService()
        {

        }

        /// <summary>
        /// Tuple order is error, installation status, IPS support, BOC support, BOC log enabled,
        /// firmware text. A network device is queried over two separate SNMP sessions, one for
        /// device values and one for log settings.
        /// </summary>
        public (bool, int?, bool, bool, bool, string) GetDeviceInfo(ModelInfoObject deviceInfo)
        {
            if (deviceInfo.ConnectionType == ConnectionType.Network)
            {
                var (isError, installationStatus, isSupportIPS, isBOC, firmwareInfo) = GetNetworkDeviceInfo(deviceInfo.IpAddress);
                var (isBocLogError, isBocLogEnabled) = GetBocLogStatus(deviceInfo.IpAddress);
                // A failed log-status query does not become an error; the device values are kept
                // and logging is reported as disabled.
                if (isBocLogError)
                {
                    return (isError, installationStatus, isSupportIPS, isBOC, false, firmwareInfo);
                }
                return (isError, installationStatus, isSupportIPS, isBOC, isBocLogEnabled, firmwareInfo);
            }

            // The USB path has no log query, so that item is false here, and the read runs with a
            // default token that cannot be cancelled from this method.
            var (usbError, usbInstallationStatus, usbSupportIPS, usbBOC, usbFirmwareInfo) = GetUSBDeviceInfo(deviceInfo.Pid, deviceInfo.Vid, deviceInfo.SerialNumber, default);
            return (usbError, usbInstallationStatus, usbSupportIPS, usbBOC, false, usbFirmwareInfo);
        }

        /// <summary>
        /// Requests four OIDs in one PML exchange. The error flag is set only when PMLGetValues
        /// reports failure; an exception while reading values is logged, and whatever was filled so
        /// far is returned with the flag false. The BOC item is false on this path.
        /// </summary>
        public (bool, int?, bool, bool, string) GetUSBDeviceInfo(ushort pid, ushort vid, string serialNumber, CancellationToken cancelToken)
        {
            bool isSupportIPS = false;
            int? installationStatus = null;
            string firmwareInfo = string.Empty;

            var oids = new List<string>
            {
                _oidBOCSupport.Mib.Original,
                _oidSupportIPS.Mib.Original,
                _oidDeviceInitSetupCompleted.Mib.Original,
                _oidFirmwareInfo.Mib.Original
            };

            // Each parsed USB value has 30 subtracted before use, so a reply text of "31" parses
            // to 31 and gives 1.
            int offsetValue = 30;

            try
            {
                var (isError, result) = PMLGetValues(pid, vid, serialNumber, oids, cancelToken);
                if (isError)
                {
                    return (true, null, false, false, string.Empty);
                }

                if (result.TryGetValue(_oidSupportIPS.Mib.Original, out var supportIPSValue))
                {
                    // A failed parse leaves 0, which becomes -30 after the offset and so never
                    // counts as supported.
                    int.TryParse(supportIPSValue as string, out var supportIPS);
                    isSupportIPS = supportIPS - offsetValue == 1;
                }

                if (result.TryGetValue(_oidDeviceInitSetupCompleted.Mib.Original, out var initValue))
                {
                    int.TryParse(initValue as string, out var initStatus);
                    // Unlike the IPS flag, the raw difference is kept: a reply of "32" yields
                    // status 2, and an unparsable one yields -30.
                    installationStatus = initStatus - offsetValue;
                }

                if (result.TryGetValue(_oidFirmwareInfo.Mib.Original, out var firmwareValue))
                {
                    // The value must be hexadecimal text, e.g. "4142" decodes to "AB".
                    // Convert.FromHexString throws on odd length or non-hex characters; that lands
                    // in the catch and leaves firmwareInfo empty while keeping values already set.
                    byte[] firmwareBytes = Convert.FromHexString(firmwareValue.ToString());
                    firmwareInfo = Encoding.UTF8.GetString(firmwareBytes);
                }
            }
            catch (Exception e)
            {
                // The asynchronous log write is waited on, so the method returns only after the
                // entry is written.
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.ERR, $"{e}").Wait();
            }

            return (false, installationStatus, isSupportIPS, false, firmwareInfo);
        }

        /// <summary>
        /// Callers pass vid before pid here, while PMLGetValues takes pid first. Only a failed PML
        /// exchange returns (true, false); a missing or unparsable value, or an exception, gives
        /// (false, false). Completion means the parsed value minus 30 equals 1, as with a reply of
        /// "31".
        /// </summary>
        public (bool, bool) GetDeviceInitCompleted(ushort vid, ushort pid, string serialNumber, CancellationToken cancelToken)
        {
            int offsetValue = 30;

            var oids = new List<string>
            {
                _oidDeviceInitSetupCompleted.Mib.Original
            };

            try
            {
                var (isError, result) = PMLGetValues(pid, vid, serialNumber, oids, cancelToken);
                if (isError)
                {
                    return (true, false);
                }

                if (result.TryGetValue(_oidDeviceInitSetupCompleted.Mib.Original, out var value) &&
                    int.TryParse(value as string, out var intValue))
                {
                    return (false, intValue - offsetValue == 1);
                }

            }
            catch (Exception e)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.ERR, $"{e}").Wait();
            }

            return (false, false);
        }

        /// <summary>
        /// Get a byte array of PML acquisition requests.
        /// </summary>
        /// <param name="oids"></param>
        /// <returns></returns>
        private byte[] MakeGetPMLString(List<string> oids)
        {
            // create a data stream
            using (var writer = new MemoryStream())
            {
                // The request is framed by the UEL sequence on both sides, with one DMINFO line
                // per OID in between. Two OIDs thus give UEL, line one with CRLF, line two with
                // CRLF, then UEL.
                var commandUEL = PJL_UEL;
                var commandUELData = Encoding.UTF8.GetBytes(commandUEL);
                writer.Write(commandUELData, 0, commandUELData.Length);

                foreach (var oid in oids)
                {
                    // A Get carries only command and OID. An OID outside the four known prefixes
                    // throws here; PMLGetValues catches it and returns an empty result without the
                    // error flag.
                    DmInfoParam pmlCommand = new DmInfoParam(DmInfoParam.PMLCommandType.Get)
                    {
                        Oid = oid,
                    };
                    commandUEL = string.Format(PJL_PML, pmlCommand.ToAsciiHex()) + EndLine;
                    commandUELData = Encoding.UTF8.GetBytes(commandUEL);

                    writer.Write(commandUELData, 0, commandUELData.Length);
                }

                commandUEL = PJL_UEL;
                commandUELData = Encoding.UTF8.GetBytes(commandUEL);
                writer.Write(commandUELData, 0, commandUELData.Length);

                return writer.ToArray();
            }
        }

        /// <summary>
        /// Obtaining value information from the device based on oid.
        /// Multiple OIDs can be passed to Oids.
        /// However, memory allocation is set by comparing "Oids" with the argument result list. (memory allocation by oid match)
        /// </summary>
        /// <param name="pid"></param>
        /// <param name="vid"></param>
        /// <param name="serialName"></param>
        /// <param name="oids"></param>
        /// <param name="cancelToken"></param>
        /// <returns></returns>
        public (bool isError, Dictionary<string, object> oidValues) PMLGetValues(ushort pid, ushort vid, string serialName, List<string> oids, CancellationToken cancelToken)
        {
            // The error flag is set only when the port cannot be opened, the semaphore is not
            // obtained within 60 seconds, or a write makes no progress. Any exception, such as a
            // repeated OID in the reply making Dictionary.Add throw, is logged, and the values
            // gathered so far are returned as a success. Only OIDs in the oids list are stored.
            bool isSemaphore = false;
            // prepare PMLInfo Object
            Dictionary<string, object> result = new Dictionary<string, object>();
            // Start communication with the device
            try
            {
                //Get PML string
                var getPMLString = MakeGetPMLString(oids);

                using PrintPortController Communications = new PrintPortController(cancelToken);
                // TimeOutTime bounds each read and write, and it is also the fixed wait between
                // sending and reading below.
                Communications.ReadTimeout = TimeOutTime;
                Communications.WriteTimeout = TimeOutTime;
                // Confirm that there is an output port for communication and open the port.
                if (!Communications.Connect(vid, pid, serialName))
                {
                    // End the process when the port cannot be opened.
                    return (true, result);
                }
                // Protects printer reset and status information acquisition while setting bi-directional communication mode.
                if (semaphore?.Wait(60000) ?? false)
                {
                    // Marks the semaphore as taken, so the finally block releases it even when one
                    // of the early returns below is taken.
                    isSemaphore = true;
                    // The length of data sent to the printer
                    int writeSum = 0;
                    // Send command PMLInfo
                    do
                    {
                        // WriteData may accept only part of the buffer, so the loop resends from
                        // writeSum until every byte is out. A zero or negative count is treated as
                        // failure instead of retrying without progress.
                        int writeSize = Communications.WriteData(getPMLString, writeSum, getPMLString.Length - writeSum);
                        if (writeSize <= 0)
                        {
                            return (true, result);
                        }
                        writeSum += writeSize;
                    } while (writeSum < getPMLString.Length);

                    // Waiting for the printer to return a response
                    System.Threading.Thread.Sleep(TimeOutTime);

                    using MemoryStream stream = new MemoryStream();
                    int timeoutCount = 0;
                    int readSize = 0;
                    // Reads go through a 4 KB buffer and are appended to the stream, so a longer
                    // reply spans several iterations.
                    var buf = new byte[1024 * 4];
                    // Reading stops when ReadData returns a negative value or returns zero twice
                    // in a row. A nonzero read resets the count, so data that arrives after one
                    // empty read is still collected.
                    while ((readSize = Communications.ReadData(buf, 0, buf.Length)) >= 0)
                    {
                        // If the return value is zero two times in a row, it is judged that the data reception processing is complete.
                        if (readSize == 0)
                        {
                            timeoutCount++;
                            if (timeoutCount >= 2)
                            {
                                break;
                            }
                        }
                        else
                        {
                            timeoutCount = 0;
                            stream.Write(buf, 0, readSize);
                        }
                    }
                    var bufferStream = stream.ToArray();
                    var decodeString = Encoding.UTF8.GetString(bufferStream, 0, bufferStream.Length);
                    // The reply is cut into units at each CRLF followed by a form feed, giving one
                    // unit per answered OID; empty pieces are dropped.
                    var splitStrings = decodeString.Split(new string[] { EndLine + "\x0c" }, StringSplitOptions.RemoveEmptyEntries);
                    // Parse the string returned from the printer.
                    foreach (var unitString in splitStrings)
                    {
                        //error analysis
                        if (unitString.StartsWith("@PJL DINQUIRE"))
                        {
                            // An inquiry-style unit has the OID on its first line after the "@PJL
                            // DINQUIRE " prefix and the value on its second line. A unit with only
                            // one line makes the [1] index throw, which ends all parsing through
                            // the catch.
                            var returnOid = unitString.Split(new string[] { EndLine }, StringSplitOptions.RemoveEmptyEntries)[0].Remove(0, "@PJL DINQUIRE ".Length).Trim();
                            if (oids.Contains(returnOid))
                            {
                                var strValue = unitString.Split(new string[] { EndLine }, StringSplitOptions.RemoveEmptyEntries)[1];
                                // Typing is tried in order: integer, then boolean, then a
                                // double-quoted string with the quotes stripped, then the raw
                                // text. So "1" becomes int 1 and a quoted abc becomes abc.
                                if (int.TryParse(strValue, out int intValue))
                                {
                                    result.Add(returnOid, intValue);
                                }
                                else if (bool.TryParse(strValue, out bool boolValue))
                                {
                                    result.Add(returnOid, boolValue);
                                }
                                else if (strValue.StartsWith("\"") && strValue.EndsWith("\""))
                                {
                                    // Remove double quotes.
                                    string strValueTrimmed = strValue.Substring(1, strValue.Length - 2);
                                    result.Add(returnOid, strValueTrimmed);
                                }
                                else
                                {
                                    result.Add(returnOid, strValue);
                                }
                            }
                        }
                        else
                        {
                            // Any other unit is read as ASCII-hex PML after trimming. FromAsciiHex
                            // returns null for text it cannot parse, so such a unit is skipped.
                            DmInfoParam pmlCommand = DmInfoParam.FromAsciiHex(unitString.Trim());
                            if (pmlCommand != null && pmlCommand.Oid != null && pmlCommand.Value != null && oids.Contains(pmlCommand.Oid))
                            {
                                result.Add(pmlCommand.Oid, pmlCommand.Value);
                            }
                        }
                    }
                }
                else
                {
                    // A semaphore timeout is reported as an error without sending anything to the
                    // device.
                    return (true, result);
                }
            }
            catch (Exception e)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.ERR, $"{e}").Wait();
            }
            finally
            {
                if (isSemaphore)
                {
                    semaphore?.Release();
                }
            }
            return (false, result);
        }

        /// <summary>
        /// Uses the overridable factories, so a subclass can supply the client and evaluator. All
        /// four OIDs are evaluated in one call; each one left unevaluated sets isError, but the
        /// other values are still returned. An exception is logged without setting isError.
        /// </summary>
        private (bool isError, int? installationStatus, bool isSupportIPS, bool isBOC, string firmwareInfo) GetNetworkDeviceInfo(string ipAddr)
        {
            bool isSupportIPS = false;
            bool isSupportBOC = false;
            int? installationStatus = null;
            bool isError = false;
            string firmwareInfo = string.Empty;

            try
            {
                using (BrSnmpClient client = CreateSnmpClient())
                {
                    if (client.Connect(ipAddr))
                    {
                        var oids = new List<BrOID.MIBQueryObject>()
                        {
                            _oidBOCSupport,
                            _oidSupportIPS,
                            _oidDeviceInitSetupCompleted,
                            _oidFirmwareInfo
                        };

                        var brOid = CreateBrOID(client);
                        brOid.EvaluateOIDs(oids);

                        // BOC and IPS count as supported only when the value is an int equal to 1;
                        // any other value or type gives false.
                        if (_oidBOCSupport.IsEvaluated())
                            isSupportBOC = _oidBOCSupport.GetValue() is int supportBOC && supportBOC == 1;
                        else
                            isError = true;

                        if (_oidSupportIPS.IsEvaluated())
                            isSupportIPS = _oidSupportIPS.GetValue() is int supportIPS && supportIPS == 1;
                        else
                            isError = true;

                        // Unlike the USB path, the installation status is taken as delivered, with
                        // no 30 subtracted.
                        if (_oidDeviceInitSetupCompleted.IsEvaluated())
                            installationStatus = _oidDeviceInitSetupCompleted.GetValue();
                        else
                            isError = true;

                        if (_oidFirmwareInfo.IsEvaluated())
                            firmwareInfo = _oidFirmwareInfo.GetValue();
                        else
                            isError = true;
                    }
                    else
                        isError = true;
                }
            }
            catch (Exception e)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.ERR, $"{e}").Wait();
            }
            return (isError, installationStatus, isSupportIPS, isSupportBOC, firmwareInfo);
        }

        /// <summary>
        /// Builds its own BrNetworkSnmpClient instead of using CreateSnmpClient. A missing value
        /// maps to -1 and reads as not completed. An unevaluated OID, a failed connect or an
        /// exception each return (true, false).
        /// </summary>
        public (bool, bool) GetDeviceInitCompleted(string ipAddr)
        {
            try
            {
                bool isError = false;
                bool isCompleted = false;

                using (BrNetworkSnmpClient client = new BrNetworkSnmpClient())
                {
                    if (client.Connect(ipAddr))
                    {
                        BrOID oid = new BrOID(client);
                        var list = new List<BrOID.MIBQueryObject>
                        {
                            _oidDeviceInitSetupCompleted
                        };

                        oid.EvaluateOIDs(list);

                        if (!_oidDeviceInitSetupCompleted.IsEvaluated())
                        {
                            isError = true;
                            isCompleted = false;
                        }
                        else
                        {
                            isCompleted = _oidDeviceInitSetupCompleted.GetValue().GetValueOrDefault(-1) == 1;
                        }
                        return (isError, isCompleted);
                    }
                    else
                    {
                        return (true, false);
                    }
                }
            }
            catch (Exception e)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.ERR, $"{e}").Wait();
                return (true, false);
            }
        }

        /// <summary>
        /// Logging counts as enabled only when the client-enable setting is 1 and at least one of
        /// the two BOC settings is 1. For example, client 1, BOC 0, BOC-OPE 1 gives true, while
        /// client 0 gives false whatever the others hold.
        /// </summary>
        public (bool, bool) GetBocLogStatus(string ipAddr)
        {
            try
            {
                using (BrNetworkSnmpClient client = new BrNetworkSnmpClient())
                {
                    if (client.Connect(ipAddr))
                    {
                        BrOID oid = new BrOID(client);

                        var bocEnable = new BrOID.OID_BOCEnable();
                        var bocopeEnable = new BrOID.OID_BOCOPEEnable();
                        var brMySoraClientEnable = new BrOID.OID_BrMySoraClientEnable();

                        var list = new List<BrOID.MIBQueryObject>
                        {
                            bocEnable,
                            bocopeEnable,
                            brMySoraClientEnable
                        };

                        oid.EvaluateOIDs(list);

                        bool logEnabled = false;
                        bool logOpeEnabled = false;
                        bool myPrintEnabled = false;
                        // The loop casts each entry to IntegerMIBQueryObject; any exception,
                        // including from that cast, returns (true, false). An entry whose SNMP
                        // state is not Successful leaves its flag false.
                        foreach (BrOID.IntegerMIBQueryObject item in list)
                        {
                            if (item.GetSnmpResult().State == BrSnmpResult.SnmpState.Successful)
                            {
                                // Matching is by OID string, so the order of entries in the list
                                // does not matter.
                                if (item.Mib.Original == bocEnable.Mib.Original) { logEnabled = item.GetValue().GetValueOrDefault(-1) == 1; };
                                if (item.Mib.Original == bocopeEnable.Mib.Original) { logOpeEnabled = item.GetValue().GetValueOrDefault(-1) == 1; };
                                if (item.Mib.Original == brMySoraClientEnable.Mib.Original) { myPrintEnabled = item.GetValue().GetValueOrDefault(-1) == 1; };
                            };
                        }

                        return (false, myPrintEnabled && (logEnabled || logOpeEnabled));
                    }
                    else
                    {
                        return (true, false);
                    }
                }
            }
            catch (Exception e)
            {
                LogOutput.GetInstance().WriteAsync(LogOutput.Event.ERR, $"{e}").Wait();
                return (true, false);
            }

        }

        /// <summary>
        /// Writes one value (1 to enable, 0 to disable) to the BOC and BOC-OPE settings, and when
        /// enabling also to the client-enable setting; disabling leaves the client setting
        /// untouched. It first checks over SNMP whether the device accepts MIB sets through
        /// Phoenix. If so it sends one JSON request, otherwise one SNMP set per setting. A failed
        /// initial connect returns (true, false).
        /// </summary>
        public (bool, bool) SetBocLogStatus(string ipAddr, bool logStatus)
        {
            // Each SNMP set below gets this interval and count for its retries.
            const int RetryInterval = 1000;
            const int RetryCount = 3;
            SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);
            using (BrNetworkSnmpClient beforeClient = new BrNetworkSnmpClient())
            {
                string ip = ipAddr;
                // Stays false unless the capability check succeeds, so any failure in that query
                // falls back to plain SNMP sets.
                bool isEnablePhenix = false;
                const int Bit1On = 1;
                int value = logStatus ? Bit1On : 0;
                if (beforeClient.Connect(ip))
                {
                    try
                    {
                        var oids = new List<BrOID.MIBQueryObject>
                        {
                            _oidPhoenixSupport,
                            _oidPhoenixVersion,
                            _oidPhoenixCapabilityType,
                            _oidPhoenixCapabilityStatus
                        };
                        var brOid = CreateBrOID(beforeClient);
                        brOid.EvaluateOIDs(oids);
                        // Capabilities are read only when support and version were both evaluated.
                        // The type and status arrays are treated as parallel, and mismatched
                        // lengths skip the check, leaving the SNMP route.
                        if (_oidPhoenixSupport.IsEvaluated() && _oidPhoenixVersion.IsEvaluated())
                        {
                            var PhoenixCapabilityTypes = _oidPhoenixCapabilityType?.GetValue()?.ToArray();
                            var PhoenixCapabilityStatuses = _oidPhoenixCapabilityStatus?.GetValue()?.ToArray();

                            if (PhoenixCapabilityTypes?.Length == PhoenixCapabilityStatuses?.Length)
                            {
                                // Phoenix is chosen when any index pairs type 11
                                // (MIBSETVIAPHOENIX) with status 1 (STATUS_ENABLED); types [1, 11]
                                // with statuses [1, 1] match at index 1. Two null arrays compare
                                // equal in length and run no iterations.
                                for (var counter = 0; PhoenixCapabilityTypes?.Length > counter; counter++)
                                {
                                    if (PhoenixCapabilityTypes[counter] == PhoenixControlUtility.STATUS_TYPE_MIBSETVIAPHOENIX
                                    && PhoenixCapabilityStatuses[counter] == PhoenixControlUtility.STATUS_ENABLED)
                                    {
                                        isEnablePhenix = true;
                                    }
                                }
                            }
                        }

                    }
                    catch (Exception e)
                    {
                        // A failure while querying capabilities is only logged; the method
                        // continues on the SNMP route.
                        LogOutput.GetInstance().WriteAsync(LogOutput.Event.ERR, $"{e}").Wait();
                    }
                    // From here on, exceptions are not caught in this method and reach the caller.
                    if (isEnablePhenix)
                    {
                        BrSerioControlImpl.Config config = new BrSerioControlImpl.Config();
                        config.setNodeName(ip);
                        config.setUsername("Public");
                        config.setPassword("0000");

                        IBrPhoenixControl phoenixPazuzu = new BrPhoenixControlImpl(config, true);

                        // Each entry is a key/int_value pair. Serialized, the request is an object
                        // with a single "request" array of these pairs, with the client setting
                        // first when enabling.
                        ArrayList requestMibValuePairs = new ArrayList();

                        if (logStatus)
                        {
                            Dictionary<string, object> brMySoraClientEnable = new Dictionary<string, object>()
                                {
                                    {"key", new BrOID.OID_BrMySoraClientEnable().Mib.Original },
                                    {"int_value", value },
                                };
                            requestMibValuePairs.Add(brMySoraClientEnable);
                        }

                        Dictionary<string, object> bocEnable = new Dictionary<string, object>()
                            {
                                {"key", new BrOID.OID_BOCEnable().Mib.Original },
                                {"int_value", value },
                            };
                        requestMibValuePairs.Add(bocEnable);
                        Dictionary<string, object> bocop_enable = new Dictionary<string, object>()
                            {
                                {"key", new BrOID.OID_BOCOPEEnable().Mib.Original},
                                {"int_value", value },
                            };
                        requestMibValuePairs.Add(bocop_enable);
                        string json = Newtonsoft.Json.JsonConvert.SerializeObject(
                               new Dictionary<string, ArrayList>
                          {
                                    {"request", requestMibValuePairs}
                          });

                        bool success;
                        // ExecuteSetMib is waited on through Result, so the call blocks until it
                        // completes. Its bool becomes the second item, and the error flag stays
                        // false.
                        semaphoreSlim.Wait();
                        try
                        {
                            success = phoenixPazuzu.ExecuteSetMib(json).Result;
                        }
                        finally
                        {
                            semaphoreSlim.Release();
                        }
                        return (false, success);
                    }
                    else
                    {
                        // Each setting is sent as its own set request, so every setting gets its
                        // own result state, kept alongside its query object.
                        List<(BrOID.MIBQueryObject queryObject, BrAsn1Node node)> queryObjects = new List<(BrOID.MIBQueryObject queryObject, BrAsn1Node node)>();

                        if (logStatus)
                        {
                            queryObjects.Add((new BrOID.OID_BrMySoraClientEnable(), new BrAsn1Integer(value)));
                        }
                        queryObjects.Add((new BrOID.OID_BOCEnable(), new BrAsn1Integer(value)));
                        queryObjects.Add((new BrOID.OID_BOCOPEEnable(), new BrAsn1Integer(value)));

                        List<(BrOID.MIBQueryObject queryObject, BrSnmpResult.SnmpState state)> setResults = new List<(BrOID.MIBQueryObject queryObject, BrSnmpResult.SnmpState state)>();
                        foreach ((BrOID.MIBQueryObject queryObject, BrAsn1Node node) in queryObjects)
                        {
                            // Each request carries exactly one varbind, the setting's MIB with its
                            // integer node.
                            BrSnmpRequest request = new BrSnmpRequest(BrAsn1ProtocolDataUnit.Function.Set, 0, 1, "internal");

                            request.AddVarbind(queryObject.Mib, node);
                            setResults.Add((queryObject, beforeClient.RequestSet(request, RetryInterval, RetryCount).State));
                        }

                        // These flags are true when the set succeeded. When turning reporting
                        // off, no BrMyPrintEnable entry exists, so the first flag counts as true.
                        var isBROSet = !logStatus || setResults.FirstOrDefault(x => x.queryObject.OidType == BrOID.PredefinedOidType.BrMyPrintEnable).state == BrSnmpResult.SnmpState.Successful;
                        var isBOCSet = setResults.FirstOrDefault(x => x.queryObject.OidType == BrOID.PredefinedOidType.Boc).state == BrSnmpResult.SnmpState.Successful;
                        var isBOCOPESet = setResults.FirstOrDefault(x => x.queryObject.OidType == BrOID.PredefinedOidType.BocOpe).state == BrSnmpResult.SnmpState.Successful;

                        // The error flag is raised only when every set ended in a state other than
                        // TimeOut or Successful; one timeout or success anywhere prevents it. For
                        // example, client Successful, BOC TimeOut, BOC-OPE Successful gives
                        // (false, true), because the client set succeeded and so did BOC-OPE.
                        if (setResults.All(x => x.state != BrSnmpResult.SnmpState.TimeOut && x.state != BrSnmpResult.SnmpState.Successful))
                        {
                            return (true, false);
                        }
                        else
                        {
                            return (false, isBROSet && (isBOCSet || isBOCOPESet));
                        }
                    }
                }
                else
                {
                    // Without the initial SNMP connection, neither route is attempted.
                    return (true, false);
                }
            }
        }

        /// <summary>
        /// Commands and parameters for printer control.
        /// </summary>
        internal class DmInfoParam
        {
            /// <summary>
            /// Create hash for exception handling from the specification.
            /// </summary>
            private static readonly Dictionary<byte, ErrorType> ErrorDic = new Dictionary<byte, ErrorType> {
                        { 0x00, ErrorType.None},
                        { 0x80, ErrorType.UnknownCommand },
                        { 0x81, ErrorType.BufferOverflow },
                        { 0x82, ErrorType.ExecutionError },
                        { 0x83, ErrorType.UnknownOid },
                        { 0x84, ErrorType.UnsupportedOperation },
                        { 0x85, ErrorType.InvalidValue },
                        { 0x88, ErrorType.InvalidSyntax },
              };

            /// <summary>
            /// Enum for PDL COMMAND.
            /// </summary>
            public enum PMLCommandType
            {
                /// <summary>
                /// Reply codes are the request codes with bit 0x80 set: Get 0 is answered as 128
                /// and Set 4 as 132. FromAsciiHex uses the two reply values to decide whether an
                /// error byte follows the command.
                /// </summary>
                Get = 0,
                Set = 4,
                ReplyGet = 128,
                ReplySet = 132
            }

            /// <summary>
            /// Enum for data types that can take OID.
            /// Communication between devices affects the size of the data the system reads. Set min type that can read it correctly.
            /// </summary>
            public enum PMLValueType
            {
                /// <summary>
                /// These numbers are the value tag written by GenerateValueString and read back by
                /// FromAsciiHex from the byte before the data length.
                /// </summary>
                SignedInteger = 8,
                Binary = 16,
                String = 20
            }
            /// <summary>
            /// Error type ENUM.
            /// </summary>
            public enum ErrorType
            {
                /// <summary>
                /// ErrorDic maps a reply's error byte to these names, with 0x00 giving None.
                /// </summary>
                None,
                UnknownCommand,
                BufferOverflow,
                ExecutionError,
                UnknownOid,
                UnsupportedOperation,
                InvalidValue,
                InvalidSyntax
            }
            /// <summary>
            /// Command flag.
            /// </summary>
            private static readonly byte COMMAND_GET = 0x00;
            /// <summary>
            /// Written as two uppercase hex digits, so a Get request starts with "00" and a Set
            /// with "04".
            /// </summary>
            private static readonly byte COMMAND_SET = 0x04;
            /// <summary>
            /// Oid type flag.
            /// </summary>
            private static readonly byte OIDFLAG_BR_MIB = 0x00;
            /// <summary>
            /// The OID type byte records which prefix was stripped: 0x00 goes with OID_BR_MIB, 0x01
            /// with OID_STANDARD_MIB, 0x02 with OID_XCD_MIB and 0x03 with OID_HP_MIB.
            /// </summary>
            private static readonly byte OIDFLAG_STANDARD_MIB = 0x01;
            private static readonly byte OIDFLAG_XCD_MIB = 0x02;
            private static readonly byte OIDFLAG_HP_MIB = 0x03;
            /// <summary>
            /// Oid prefix.
            /// </summary>
            private static readonly string OID_BR_MIB = "1.3.6.1.4.1.2435.";
            /// <summary>
            /// Each prefix ends with a dot, so stripping it leaves only the remaining
            /// sub-identifiers, and decoding prepends it unchanged.
            /// </summary>
            private static readonly string OID_STANDARD_MIB = "1.3.6.1.2.1.";
            private static readonly string OID_XCD_MIB = "1.3.6.1.4.1.1240.";
            private static readonly string OID_HP_MIB = "1.3.6.1.4.1.11.";

            /// <summary>
            /// OID in the target device.
            /// "." -Dot concatenated character string.
            /// (ex: 1.3.6.1.4.1.2435.2.3.9.4.2.1.5.5.58.0)
            /// </summary>
            public string Oid { get; set; }

            /// <summary>
            /// Command to be sent to the device.
            /// </summary>
            public PMLCommandType PMLCommand { get; set; }

            /// <summary>
            /// Type of value.
            /// </summary>
            public PMLValueType ValueType { get; set; }

            /// <summary>
            /// Value you want to obtain.
            /// </summary>
            public object Value { get; set; }

            /// <summary>
            /// Exception result
            /// </summary>
            public ErrorType Error { get; set; }


            /// <summary>
            /// Set the command type at construction.
            /// </summary>
            /// <param name="type"></param>
            public DmInfoParam(PMLCommandType type)
            {
                // Oid, ValueType and Value stay unset until assigned. ToAsciiHex needs Oid for
                // every request and also Value for a Set.
                PMLCommand = type;
            }


            /// <summary>
            /// By combining the required information for converting it to a string for transmission, it becomes character string data.
            /// </summary>
            /// <returns></returns>
            public string ToAsciiHex()
            {
                // A Set without a value is rejected before any text is built. The output is the
                // command hex, then the encoded OID, then the encoded value for a Set only. A Get
                // for sub-OID "2.7" under OID_STANDARD_MIB gives "00", "01", "02", "00020007".
                if (PMLCommand == PMLCommandType.Set && Value == null)
                {
                    throw new Exception("Set request with no parameter!");
                }

                StringBuilder sb = new StringBuilder();
                sb.Append(GenerateCommandString(PMLCommand));
                sb.Append(GenerateOidString(Oid));

                if (PMLCommand == PMLCommandType.Set)
                {
                    sb.Append(GenerateValueString(ValueType, Value));
                }

                return sb.ToString();
            }


            /// <summary>
            /// Convert the command type to the actual HEX value and string it.
            /// </summary>
            /// <param name="type"></param>
            /// <returns></returns>
            static private string GenerateCommandString(PMLCommandType type)
            {
                // Every type other than Set, including the reply types, encodes as the Get byte.
                if (type.Equals(PMLCommandType.Set))
                {
                    return COMMAND_SET.ToString("X2");
                }
                return COMMAND_GET.ToString("X2");
            }


            /// <summary>
            /// OIDs are assigned based on a code book.
            /// OID length, content (string)
            /// </summary>
            /// <param name="Oid"></param>
            /// <returns></returns>
            static private string GenerateOidString(string Oid)
            {
                StringBuilder sb = new StringBuilder();
                string oidType = null;
                string oidLength = null;
                string subOid = null;
                string oidString = null;

                // Prefixes are tested in a fixed order, and an OID under none of them throws, so
                // only these four trees can be encoded.
                if (Oid.StartsWith(OID_BR_MIB))
                {
                    oidType = OIDFLAG_BR_MIB.ToString("X2");
                    subOid = Oid.Replace(OID_BR_MIB, "");
                }
                else if (Oid.StartsWith(OID_STANDARD_MIB))
                {
                    oidType = OIDFLAG_STANDARD_MIB.ToString("X2");
                    subOid = Oid.Replace(OID_STANDARD_MIB, "");
                }
                else if (Oid.StartsWith(OID_XCD_MIB))
                {
                    oidType = OIDFLAG_XCD_MIB.ToString("X2");
                    subOid = Oid.Replace(OID_XCD_MIB, "");
                }
                else if (Oid.StartsWith(OID_HP_MIB))
                {
                    oidType = OIDFLAG_HP_MIB.ToString("X2");
                    subOid = Oid.Replace(OID_HP_MIB, "");
                }
                else
                {
                    throw new Exception("Invalid OID was specified.");
                }

                // The length byte counts sub-identifiers, not characters, as two hex digits; five
                // sub-identifiers give "05".
                oidLength = subOid.Split('.').Length.ToString("X2");

                // Each sub-identifier becomes at least four hex digits, e.g. 58 becomes "003A".
                // FromAsciiHex reads back exactly four, so values must lie in 0..65535 to
                // round-trip. An empty piece, as from a doubled dot, makes int.Parse throw.
                var oidList = subOid.Split('.').ToList().Select(item => int.Parse(item).ToString("X4"));

                oidString = string.Join("", oidList.ToArray());

                sb.Append(oidType).Append(oidLength).Append(oidString);

                return sb.ToString();
            }


            /// <summary>
            /// Value is also assigned based on a code book.
            /// The unit of the numerical value is complementary in the device.
            /// </summary>
            /// <param name="valueType"></param>
            /// <param name="input"></param>
            /// <returns></returns>
            static private string GenerateValueString(PMLValueType valueType, object input)
            {
                // The value is written in hex, padded to whole bytes, after the tag and a
                // two-digit byte count. 0x123 becomes "0123" with count "02", and -1 gives
                // "FFFFFFFF" with count "04".
                if (valueType == PMLValueType.SignedInteger)
                {
                    StringBuilder sb = new StringBuilder();
                    byte tagType = (byte)valueType;
                    int intValue = Convert.ToInt32(input);
                    string hexString = intValue.ToString("X");
                    // Pad to a whole number of bytes
                    string valueString = hexString.Length % 2 == 1 ? "0" + hexString : hexString;
                    string dataLengthString = (valueString.Length / 2).ToString("X2");
                    sb.Append(tagType).Append(dataLengthString).Append(valueString);
                    return sb.ToString();
                }
                else if (valueType == PMLValueType.Binary)
                {
                    StringBuilder sb = new StringBuilder();
                    byte tagType = (byte)valueType;
                    byte[] byteHex = input as byte[];
                    // Each byte becomes two uppercase hex digits, and the count is in bytes;
                    // {0x0A, 0xFF} gives "0AFF" with count "02".
                    string byteHexString = String.Join("", byteHex.Select(e => e.ToString("X02").ToUpper()));
                    //About numerical representation of data length
                    string dataLengthString = (byteHexString.Length / 2).ToString("X2");
                    sb.Append(tagType).Append(dataLengthString).Append(byteHexString);
                    return sb.ToString();
                }
                else
                {
                    // Any other type, String included, is appended as its ToString text with no
                    // tag or count.
                    return input.ToString();
                }
            }


            /// <summary>
            /// Convert character string to object other than string.
            /// It is possible to interpret the ASCII Character part of the bracket from the bracket at the beginning with a conditional branch.
            /// </summary>
            /// <param name="asciihex"></param>
            /// <returns></returns>
            public static DmInfoParam FromAsciiHex(string asciihex)
            {
                // Reads left to right: command byte, then an error byte for reply commands only.
                // When the text has at least 8 characters, the OID type, sub-identifier count and
                // four hex digits per sub-identifier follow. Last come the value type byte, the
                // data length byte and the content. Short input, a parse failure or an unknown
                // error code returns null instead of throwing.
                try
                {
                    if (asciihex.Length < 4)
                    {
                        throw new ArgumentException();
                    }

                    int current = 0;
                    byte commandByte = Convert.ToByte(asciihex.Substring(current, 2), 16);
                    PMLCommandType pmlCommand = (PMLCommandType)commandByte;

                    // Only ReplyGet and ReplySet carry the error byte, so in a request-style unit
                    // the OID starts two characters earlier.
                    bool hasReply = (pmlCommand == PMLCommandType.ReplyGet || pmlCommand == PMLCommandType.ReplySet);

                    ErrorType errorType = ErrorType.None;
                    if (hasReply)
                    {
                        current += 2;
                        commandByte = Convert.ToByte(asciihex.Substring(current, 2), 16);
                        // An error byte missing from ErrorDic makes the indexer throw, which
                        // yields null.
                        errorType = ErrorDic[commandByte];
                    }

                    string oid = null;

                    if (asciihex.Length >= 8)
                    {
                        current += 2;
                        byte oidType = Convert.ToByte(asciihex.Substring(current, 2), 16);

                        current += 2;
                        int oidLength = Convert.ToByte(asciihex.Substring(current, 2), 16);

                        System.Text.StringBuilder oidSb = new StringBuilder();
                        // An unknown type byte adds no prefix, leaving only the decoded
                        // sub-identifiers.
                        if (oidType == OIDFLAG_BR_MIB)
                            oidSb.Append(OID_BR_MIB);
                        else if (oidType == OIDFLAG_STANDARD_MIB)
                            oidSb.Append(OID_STANDARD_MIB);
                        else if (oidType == OIDFLAG_XCD_MIB)
                            oidSb.Append(OID_XCD_MIB);
                        else if (oidType == OIDFLAG_HP_MIB)
                            oidSb.Append(OID_HP_MIB);

                        current += 2;
                        // Sub-identifiers are joined by dots with none after the last. Type 01,
                        // count 02, then "0002" and "0007" rebuild the standard prefix followed by
                        // "2.7".
                        for (int i = 0; i < oidLength; i++)
                        {
                            int subOid = Convert.ToInt32(asciihex.Substring(current, 4), 16);
                            current += 4;
                            oidSb.Append(subOid);
                            if (i == oidLength - 1)
                            {
                                break;
                            }

                            oidSb.Append(".");
                        }

                        oid = oidSb.ToString();
                    }

                    // The value type byte is cast without a range check; a type outside
                    // PMLValueType leaves content null, while Oid is still returned.
                    commandByte = Convert.ToByte(asciihex.Substring(current, 2), 16);
                    PMLValueType valueType = (PMLValueType)commandByte;

                    current += 2;
                    byte dataLength = Convert.ToByte(asciihex.Substring(current, 2), 16);

                    current += 2;
                    // Content is everything after the data length byte, to the end of the unit.
                    string contentString = asciihex.Substring(current);
                    object content = null;

                    if (valueType == PMLValueType.String)
                    {
                        // String content keeps the remaining characters as they stand,
                        // unconverted.
                        content = contentString;
                    }
                    else if (valueType == PMLValueType.SignedInteger)
                    {
                        int length = contentString.Length;
                        int total = 0;
                        int index = 0;
                        for (int j = 0; j < length; j += 2)
                        {
                            byte data = Convert.ToByte(contentString.Substring(j, 2), 16);
                            // Bytes are combined big-endian, so "0102" gives 1*256 + 2 = 258.
                            total += data * (int)Math.Pow(256, length / 2 - 1 - index);
                            index++;
                        }
                        content = total;
                    }
                    else if (valueType == PMLValueType.Binary)
                    {
                        int length = contentString.Length;
                        List<byte> dataList = new List<byte>();
                        for (int j = 0; j < length; j += 2)
                        {
                            byte data = Convert.ToByte(contentString.Substring(j, 2), 16);
                            dataList.Add(data);
                        }
                        // Binary content becomes a byte array at two hex digits per byte; "0AFF"
                        // gives {0x0A, 0xFF}.
                        content = dataList.ToArray();
                    }

                    return new DmInfoParam(pmlCommand) { Error = errorType, Oid = oid, ValueType = valueType, Value = content };

                }
                catch (Exception)
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// Virtual so a subclass can supply another SNMP client. GetNetworkDeviceInfo uses it,
        /// while GetDeviceInitCompleted, GetBocLogStatus and SetBocLogStatus construct
        /// BrNetworkSnmpClient themselves.
        /// </summary>
        protected virtual BrSnmpClient CreateSnmpClient()
        {
            return new BrNetworkSnmpClient();
        }
        /// <summary>
        /// Builds the evaluator around a connected client, for GetNetworkDeviceInfo and for the
        /// capability check in SetBocLogStatus.
        /// </summary>
        protected virtual BrOID CreateBrOID(BrSnmpClient client)
        {
            return new BrOID(client);
        }

        /// <summary>
        /// Codes compared with the Phoenix capability type and status arrays in SetBocLogStatus,
        /// where a device qualifies when MIBSETVIAPHOENIX is paired with STATUS_ENABLED.
        /// </summary>
        public static class PhoenixControlUtility
        {
            public const int SUPPORT_PHOENIX_VERSION = 3;
            public const int STATUS_TYPE_DEVICEINFO = 1;
            public const int STATUS_TYPE_REMOTECOPY = 2;
            public const int STATUS_TYPE_PJL = 5;
            public const int STATUS_TYPE_FIRMWAREUPDATE = 6;
            public const int STATUS_TYPE_MIBSETVIAPHOENIX = 11;
            public const int STATUS_ENABLED = 1;
        }
    }

}
