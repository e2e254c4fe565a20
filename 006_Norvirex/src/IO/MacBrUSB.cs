using System;
using System.Collections.Generic;
using System.Linq;
using Norvirex.Common.DeviceControl;
using Norvirex.IO;
using DeviceIOKit;
using Foundation;
using IOKit.Core;

namespace Norvirex.IO
{
    /// <summary>
    /// Wraps one enumerated USB device and hands out print, scan and workflow channels on it.
    /// Capability properties read cached state, so Refresh must run before them.
    /// </summary>
    public class MacBrUSB : IDisposable
    {
        #region Member variables
        /// <summary>
        /// Default read policy for every channel: up to 20 attempts spaced 50 apart, so about 1000
        /// in total with the default settings.
        /// </summary>
        static private readonly uint READ_RETRY_COUNT = 20;
        static private readonly uint READ_RETRY_INTERVAL = 50;
        /// <summary>
        /// Key looked up in the device ID dictionary to read the compatible ID.
        /// </summary>
        static private readonly NSString KEY_COMPATIBLE_ID = new NSString("CID");
        /// <summary>
        /// Vendor list used by GetUSBDevices when the caller passes null.
        /// </summary>
        static private readonly List<ushort> TARGET_VENDOR_IDS = new List<ushort>() { 0x04F9 };

        /// <summary>
        /// Values mirror the native workflow status one to one; GetDeviceWorkflowStatus maps
        /// between them.
        /// </summary>
        public enum MacBrUSBDeviceWorkflowStatus : uint
        {
            /// <summary>
            /// UI調作前
            /// </summary>
            None = 0x0,
            UserOperating = 0x1
        };
        /// <summary>
        /// Status this side reports to the device through PutWorkflowServiceStatus.
        /// </summary>
        public enum MacBrUSBWorkflowServiceStatus : uint
        {
            None = 0x0,
            Working = 0x1,
        }

        private BRUSBDevice device { get; set; }

        private bool disposed = false;
        #endregion

        #region Public properties

        public ushort VendorId => device.VendorId;

        public ushort ProductId => device.ProductId;

        public uint LocationId => device.LocationId;

        public string ProductName => device.ProductName;

        public string SerialNumber => device.SerialNumber;

        public string VendorName => device.VendorName;

        /// <summary>
        /// should call Refresh() before
        /// </summary>
        public bool HasPrinter => BRIOKitService.getDeviceHasPrinter(device);

        /// <summary>
        /// should call Refresh() before
        /// </summary>
        public bool HasScanner => BRIOKitService.getDeviceHasScanner(device);

        /// <summary>
        /// should call Refresh() before
        /// </summary>
        public bool HasWorkflow => BRIOKitService.getDeviceHasWorkflow(device);

        /// <summary>
        /// should call Refresh() before
        /// </summary>
        public bool HttpOverUsbSupport => BRIOKitService.getDeviceHasHttpOverUSB(device);

        /// <summary>
        /// should call Refresh() before
        /// -1 -> error
        /// 0 -> not exist
        /// 1 -> exist
        /// </summary>
        public int HasButtonRegistration => BRIOKitService.getDeviceHasButtonRegistration(device);

        /// <summary>
        /// Updates the device state that the Has* properties and HttpOverUsbSupport read.
        /// </summary>
        public bool Refresh()
        {
            return device.refresh();
        }

        /// <summary>
        /// Returns false when the native layer reports a status outside None and UserOperating;
        /// status is then set to None. The return value of the native call itself is ignored, so a
        /// failed query leaves result at None and still returns true.
        /// </summary>
        public bool GetDeviceWorkflowStatus(out MacBrUSBDeviceWorkflowStatus status)
        {
            BRIOKitDeviceWorkflowStatus result = BRIOKitDeviceWorkflowStatus.None;
            BRIOKitService.getDeviceWorkflowStatus(device, ref result);
            switch (result)
            {
                case BRIOKitDeviceWorkflowStatus.None:
                    status = MacBrUSBDeviceWorkflowStatus.None;
                    break;
                case BRIOKitDeviceWorkflowStatus.UserOperating:
                    status = MacBrUSBDeviceWorkflowStatus.UserOperating;
                    break;
                default:
                    status = MacBrUSBDeviceWorkflowStatus.None;
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Any value outside the two enum members sends nothing and returns false.
        /// </summary>
        public bool PutWorkflowServiceStatus(MacBrUSBWorkflowServiceStatus status)
        {
            switch (status)
            {
                case MacBrUSBWorkflowServiceStatus.None:
                    return BRIOKitService.getPutWorkflowServiceStatus(device, BRIOKitWorkflowServiceStatus.None);
                case MacBrUSBWorkflowServiceStatus.Working:
                    return BRIOKitService.getPutWorkflowServiceStatus(device, BRIOKitWorkflowServiceStatus.Working);
            }
            return false;
        }

        /// <summary>
        /// Returns an empty string, not null, when there is no extra info or the key is absent.
        /// </summary>
        public string CompatbileID
        {
            get
            {
                if (device.ExtraInfo == null)
                    return string.Empty;
                if(device.ExtraInfo.DeviceIdDictionary.ContainsKey(KEY_COMPATIBLE_ID))
                    return device.ExtraInfo.DeviceIdDictionary[KEY_COMPATIBLE_ID].ToString();
                return string.Empty;
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// initialize a <code>MacBrUSB</code> object
        /// </summary>
        /// <param name="device">the underlying USB device</param>
        private MacBrUSB(BRUSBDevice device)
        {
            this.device = device;
        }

        public override string ToString()
        {
            return device.ToString();
        }

        #endregion

        #region Public methods
        /// <summary>
        /// enumerate all the USB devices present in the system that have the provided vendorIDs
        /// </summary>
        /// <param name="vendors">an array containing the enumerated USB device vendor ids</param>
        /// <param name="needsPipes">true if the returned devices should provide input (read)/output (write) pipes corresponding to USB device endpoints</param>
        /// <param name="shouldDeviceOpen">true if the device to be returned should be opened</param>
        /// <returns>an array containing the enumerated USB devices</returns>
        public static IEnumerable<MacBrUSB> GetUSBDevices(List<ushort> vendors = null, bool needsPipes = true, bool shouldDeviceOpen = true)
        {
            // A null vendors list falls back to TARGET_VENDOR_IDS. An empty list is passed on as
            // it is.
            var devices = BRIOKit.EnumerateDevicesWithVendors(
                (vendors ?? TARGET_VENDOR_IDS).Select((id) => new NSNumber(id)).ToArray(),
                needsPipes,
                shouldDeviceOpen);
            // Lazy: a new wrapper is built every time the sequence is enumerated, so enumerating
            // twice gives distinct MacBrUSB objects.
            return devices.Select(d => new MacBrUSB(d));
        }

        /// <summary>
        /// look for a USB device with the specified vendorId and productId
        /// </summary>
        /// <param name="vendorId">the USB vendor id</param>
        /// <param name="productId">the USB product id</param>
        /// <param name="serialNumber">serial number to pick up the target printer</param>
        /// <param name="needsPipes">true if the returned device should provide input (read)/output (write) pipes corresponding to the USB device endpoints</param>
        /// <param name="shouldDeviceOpen">true if the returned device should be opened</param>
        /// <returns></returns>
        public static MacBrUSB GetUSBDevice(ushort vendorId, ushort productId, string serialNumber = null, bool needsPipes = true, bool shouldDeviceOpen = true)
        {
            // Returns null when nothing matches. With no serial number the first match is taken;
            // otherwise it must match exactly, or null is returned.
            var devices = BRIOKit.DeviceWithVendorId(vendorId, productId, needsPipes, shouldDeviceOpen);
            if (devices.Length == 0)
                return null;

            var target = string.IsNullOrEmpty(serialNumber) ?
                devices[0] :
                devices.FirstOrDefault((d) => d.SerialNumber == serialNumber);

            return target == null ? null : new MacBrUSB(target);
        }

        /// <summary>
        /// check whether there's a USB device attached to the Mac with the specified vendorId, productId and serialNumber
        /// </summary>
        /// <param name="vendorId">the USB vendor id</param>
        /// <param name="productId">the USB product id</param>
        /// <param name="serialNumber">serial number to pick up the target printer</param>
        /// <returns>true if the device is found, otherwise false</returns>
        public static bool DeviceExists(ushort vendorId, ushort productId, string serialNumber) =>
            BRIOKit.DeviceExistsWithVendorId(vendorId, productId, serialNumber);

        /// <summary>
        /// create a printing connection
        /// </summary>
        /// <param name="brusb">a MacBrUSB object representing the USB printer</param>
        /// <returns>an instance of MacPrintUSBConnection</returns>
        public static IBrConnection CreatePrintConnection(MacBrUSB brusb)
        {
            return new MacPrintUSBConnection(brusb);
        }

        /// <summary>
        /// create a scanning connection
        /// </summary>
        /// <param name="brusb">a MacBrUSB object representing the USB printer</param>
        /// <returns>an instance of MacScanUSBConnection</returns>
        public static IBrConnection CreateScanConnection(MacBrUSB brusb)
        {
            return new MacScanUSBConnection(brusb);
        }

        /// <summary>
        /// create a workflow connection
        /// </summary>
        /// <param name="brusb">a MacBrUSB object representing the USB printer</param>
        /// <returns>an instance of MacWorkflowUSBConnection</returns>
        public static MacWorkflowUSBConnection CreateWorkflowConnection(MacBrUSB brusb)
        {
            return new MacWorkflowUSBConnection(brusb);
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Only sets a flag. It releases nothing from the device and closes no channel; connections
        /// must be closed on their own.
        /// </summary>
        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }
            this.disposed = true;
        }
        #endregion

        #region Private class
        #region MacPrintUSBConnection
        /// <summary>
        /// Each connection opens its own interface in the constructor and keeps it open until
        /// Close.
        /// </summary>
        public class MacPrintUSBConnection : IBrConnection
        {
            private BRUSBPrintService service { get; set; }

            private uint readRetryCount { get; set; } = READ_RETRY_COUNT;

            private uint readRetryInterval { get; set; } = READ_RETRY_INTERVAL;

            public MacPrintUSBConnection(MacBrUSB brusb)
            {
                this.service = new BRUSBPrintService(brusb.device);
                this.service.OpenInterface();
            }
            public int Write(byte[] buffer, int offset, int count)
            {
                return service.WriteData(buffer, offset, count);
            }

            public int Read(byte[] buffer, int byteOffset, int byteCount)
            {
                return service.ReadData(buffer, byteOffset, byteCount, readRetryCount, readRetryInterval);
            }

            public void Close()
            {
                service.CloseInterface();
            }

            /// <summary>
            /// Half-close is not supported over USB, so this has no effect in either direction.
            /// </summary>
            public void Shutdown(BrConnectionDirection connection)
            {
                // do nothing
            }

            /// <summary>
            /// A timeout is turned into a retry count at the fixed interval, for example 1000 / 50
            /// = 20 retries. A value below 50 gives 0 retries. Negative values are ignored, and
            /// output timeouts are not applied.
            /// </summary>
            public void SetTimeout(int milisec, BrConnectionDirection connection)
            {
                if (milisec < 0)
                    return;

                if (connection == BrConnectionDirection.Both || connection == BrConnectionDirection.Input)
                {
                    readRetryCount = (uint)milisec / readRetryInterval;
                }
            }
        }
        #endregion

        #region MacScanUSBConnection
        public class MacScanUSBConnection : IBrConnection
        {
            private BRUSBScanService service { get; set; }

            private uint readRetryCount { get; set; } = READ_RETRY_COUNT;

            private uint readRetryInterval { get; set; } = READ_RETRY_INTERVAL;

            public MacScanUSBConnection(MacBrUSB brusb)
            {
                this.service = new BRUSBScanService(brusb.device);
                this.service.OpenInterface();
            }

            public int Write(byte[] buffer, int offset, int count)
            {
                return service.WriteData(buffer, offset, count);
            }

            /// <summary>
            /// Uses readRetryCount, so SetTimeout applies to reads here.
            /// </summary>
            public int Read(byte[] buffer, int byteOffset, int byteCount)
            {
                return service.ReadData(buffer, byteOffset, byteCount, readRetryCount, readRetryInterval);
            }

            public void Close()
            {
                service.CloseInterface();
            }

            public void Shutdown(BrConnectionDirection connection)
            {
                // do nothing
            }

            public void SetTimeout(int milisec, BrConnectionDirection connection)
            {
                if (milisec < 0)
                    return;

                if (connection == BrConnectionDirection.Both || connection == BrConnectionDirection.Input)
                {
                    readRetryCount = (uint)milisec / readRetryInterval;
                }
            }
        }
        #endregion

        #region MacWorkflowUSBConnection
        public class MacWorkflowUSBConnection : IBrConnection, IDisposable
        {
            private BRUSBWorkflowService service { get; set; }

            private uint readRetryCount { get; set; } = READ_RETRY_COUNT;

            private uint readRetryInterval { get; set; } = READ_RETRY_INTERVAL;

            public MacWorkflowUSBConnection(MacBrUSB brusb)
            {
                this.service = new BRUSBWorkflowService(brusb.device);
                this.service.OpenInterface();
            }

            public int Write(byte[] buffer, int offset, int count)
            {
                return service.WriteData(buffer, offset, count);
            }

            /// <summary>
            /// Uses readRetryCount, so SetTimeout applies to reads here.
            /// </summary>
            public int Read(byte[] buffer, int byteOffset, int byteCount)
            {
                return service.ReadData(buffer, byteOffset, byteCount, readRetryCount, readRetryInterval);
            }

            public void Close()
            {
                service.CloseInterface();
            }

            public void Shutdown(BrConnectionDirection connection)
            {
                // do nothing
            }

            public void SetTimeout(int milisec, BrConnectionDirection connection)
            {
                if (milisec < 0)
                    return;

                if (connection == BrConnectionDirection.Both || connection == BrConnectionDirection.Input)
                {
                    readRetryCount = (uint)milisec / readRetryInterval;
                }
            }

            #region Dispose
            private bool disposed = false;
            /// <summary>
            /// Only marks the object disposed; the interface stays open until Close is called.
            /// </summary>
            public void Dispose()
            {
                Dispose(true);
            }

            protected virtual void Dispose(bool disposing)
            {
                if (disposed)
                {
                    return;
                }
                this.disposed = true;
            }
            #endregion
        }
        #endregion
        #endregion
    }
}
