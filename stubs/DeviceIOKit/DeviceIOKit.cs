// Plain stand-in for the vendor's USB binding DeviceIOKit: a bus of the printers listed in $DEVICEIOKIT_DEVICES, channels over TCP to 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Foundation;
using IOKit.Core;

namespace DeviceIOKit
{
    /// <summary>
    /// The USB bus: the file named by DEVICEIOKIT_DEVICES, one printer a line ('#' starts a
    /// comment), fields key=value separated by ';': vendor and product (hex ids, required),
    /// serial, name, vendorName, location (hex), printer, scanner, workflow, http (1 or 0),
    /// buttonRegistration (-1, 0 or 1), workflowStatus (0 or 1), cid (the device ID's compatible ID), printPort (default
    /// 9100), scanPort (default 54921), workflowPort (none by default). No variable, no printers.
    /// </summary>
    internal static class UsbBus
    {
        internal const string DevicesVariable = "DEVICEIOKIT_DEVICES";

        internal static List<Dictionary<string, string>> Read()
        {
            var file = Environment.GetEnvironmentVariable(DevicesVariable);
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
                return new List<Dictionary<string, string>>();
            return File.ReadAllLines(file)
                .Select(line => line.Split('#')[0].Trim())
                .Where(line => line.Length > 0)
                .Select(line => line.Split(';')
                    .Select(field => field.Split('=', 2))
                    .Where(pair => pair.Length == 2)
                    .ToDictionary(pair => pair[0].Trim(), pair => pair[1].Trim(), StringComparer.OrdinalIgnoreCase))
                .Where(fields => fields.ContainsKey("vendor") && fields.ContainsKey("product"))
                .ToList();
        }

        internal static uint Hex(string value) =>
            uint.Parse(value.StartsWith("0x", StringComparison.OrdinalIgnoreCase) ? value.Substring(2) : value, NumberStyles.HexNumber);
    }

    public class BRUSBDeviceExtraInfo : NSObject
    {
        internal BRUSBDeviceExtraInfo(NSDictionary deviceIdDictionary) { DeviceIdDictionary = deviceIdDictionary; }

        /// <summary>The IEEE 1284 device ID: MFG, MDL and, when listed, CID.</summary>
        public NSDictionary DeviceIdDictionary { get; }
    }

    public class BRUSBDevice : NSObject
    {
        readonly Dictionary<string, string> fields;
        Dictionary<string, string> refreshed;

        internal BRUSBDevice(Dictionary<string, string> fields)
        {
            this.fields = fields;
            VendorId = (ushort)UsbBus.Hex(fields["vendor"]);
            ProductId = (ushort)UsbBus.Hex(fields["product"]);
            LocationId = fields.TryGetValue("location", out var location) ? UsbBus.Hex(location) : 0;
            ProductName = Field("name");
            SerialNumber = Field("serial");
            VendorName = Field("vendorName");
            var deviceId = new NSMutableDictionary();
            deviceId[new NSString("MFG")] = new NSString(VendorName);
            deviceId[new NSString("MDL")] = new NSString(ProductName);
            if (fields.TryGetValue("cid", out var cid))
                deviceId[new NSString("CID")] = new NSString(cid);
            ExtraInfo = new BRUSBDeviceExtraInfo(deviceId);
        }

        string Field(string key) => fields.TryGetValue(key, out var value) ? value : string.Empty;

        public ushort VendorId { get; }
        public ushort ProductId { get; }
        public uint LocationId { get; }
        public string ProductName { get; }
        public string SerialNumber { get; }
        public string VendorName { get; }
        public BRUSBDeviceExtraInfo ExtraInfo { get; }

        /// <summary>Reads the device's state off the bus again; false once it is no longer there.</summary>
        public bool refresh()
        {
            refreshed = UsbBus.Read().FirstOrDefault(f => new BRUSBDevice(f).Matches(VendorId, ProductId, SerialNumber));
            return refreshed != null;
        }

        internal bool Matches(ushort vendorId, ushort productId, string serialNumber) =>
            VendorId == vendorId && ProductId == productId && (string.IsNullOrEmpty(serialNumber) || SerialNumber == serialNumber);

        /// <summary>A capability as of the last refresh; unknown (the default) before any.</summary>
        internal int State(string key, int unknown) =>
            refreshed != null && refreshed.TryGetValue(key, out var value) && int.TryParse(value, out var number) ? number : unknown;

        internal int Port(string key, int? standard) =>
            fields.TryGetValue(key, out var value) && int.TryParse(value, out var port) ? port : standard ?? -1;

        public override string ToString() => $"{ProductName} ({VendorId:X4}:{ProductId:X4}, {SerialNumber})";
    }

    public static class BRIOKit
    {
        /// <summary>The listed devices of these vendors; pipes and opening need nothing here.</summary>
        public static BRUSBDevice[] EnumerateDevicesWithVendors(NSNumber[] vendorIds, bool needsPipes, bool shouldDeviceOpen)
        {
            var vendors = vendorIds.Select(v => v.UInt16Value).ToHashSet();
            return UsbBus.Read().Select(f => new BRUSBDevice(f)).Where(d => vendors.Contains(d.VendorId)).ToArray();
        }

        public static BRUSBDevice[] DeviceWithVendorId(ushort vendorId, ushort productId, bool needsPipes, bool shouldDeviceOpen) =>
            UsbBus.Read().Select(f => new BRUSBDevice(f)).Where(d => d.Matches(vendorId, productId, null)).ToArray();

        public static bool DeviceExistsWithVendorId(ushort vendorId, ushort productId, string serialNumber) =>
            UsbBus.Read().Select(f => new BRUSBDevice(f)).Any(d => d.Matches(vendorId, productId, serialNumber));
    }

    public static class BRIOKitService
    {
        public static bool getDeviceHasPrinter(BRUSBDevice device) => device.State("printer", 0) == 1;
        public static bool getDeviceHasScanner(BRUSBDevice device) => device.State("scanner", 0) == 1;
        public static bool getDeviceHasWorkflow(BRUSBDevice device) => device.State("workflow", 0) == 1;
        public static bool getDeviceHasHttpOverUSB(BRUSBDevice device) => device.State("http", 0) == 1;
        public static int getDeviceHasButtonRegistration(BRUSBDevice device) => device.State("buttonRegistration", -1);

        /// <summary>The device's workflow state; false when it cannot be read (no refresh, or no workflow).</summary>
        public static bool getDeviceWorkflowStatus(BRUSBDevice device, ref BRIOKitDeviceWorkflowStatus status)
        {
            if (!getDeviceHasWorkflow(device))
                return false;
            status = (BRIOKitDeviceWorkflowStatus)device.State("workflowStatus", 0);
            return true;
        }

        /// <summary>Tells the device this side's workflow state; only a device with workflow takes it.</summary>
        public static bool getPutWorkflowServiceStatus(BRUSBDevice device, BRIOKitWorkflowServiceStatus status) => getDeviceHasWorkflow(device);
    }

    /// <summary>One USB interface of a device, carried over a TCP connection to the printer stand-in.</summary>
    public abstract class BRUSBService : NSObject
    {
        readonly int port;
        Socket socket;

        protected BRUSBService(BRUSBDevice device, int port)
        {
            Device = device;
            this.port = port;
        }

        public BRUSBDevice Device { get; }

        public bool OpenInterface()
        {
            if (port <= 0)
                return false;
            try
            {
                socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
                socket.Connect(new IPEndPoint(IPAddress.Loopback, port));
                return true;
            }
            catch (SocketException)
            {
                socket?.Dispose();
                socket = null;
                return false;
            }
        }

        public void CloseInterface()
        {
            socket?.Dispose();
            socket = null;
        }

        /// <summary>Bytes sent, or -1 when the interface is not open or the link fails.</summary>
        public int WriteData(byte[] buffer, int offset, int count)
        {
            try
            {
                return socket == null ? -1 : socket.Send(buffer, offset, count, SocketFlags.None);
            }
            catch (SocketException)
            {
                return -1;
            }
        }

        /// <summary>
        /// Waits up to retryCount times retryInterval milliseconds (one try at least) for data;
        /// returns the bytes read, 0 when none came, -1 when the interface is not open or the link fails.
        /// </summary>
        public int ReadData(byte[] buffer, int offset, int count, uint retryCount, uint retryInterval)
        {
            if (socket == null)
                return -1;
            try
            {
                for (var attempt = 0; attempt < Math.Max(1u, retryCount); attempt++)
                    if (socket.Poll((int)retryInterval * 1000, SelectMode.SelectRead))
                        return socket.Receive(buffer, offset, count, SocketFlags.None);
                return 0;
            }
            catch (SocketException)
            {
                return -1;
            }
        }
    }

    public class BRUSBPrintService : BRUSBService
    {
        public BRUSBPrintService(BRUSBDevice device) : base(device, device.Port("printPort", 9100)) { }
    }

    public class BRUSBScanService : BRUSBService
    {
        public BRUSBScanService(BRUSBDevice device) : base(device, device.Port("scanPort", 54921)) { }
    }

    public class BRUSBWorkflowService : BRUSBService
    {
        public BRUSBWorkflowService(BRUSBDevice device) : base(device, device.Port("workflowPort", null)) { }
    }
}
