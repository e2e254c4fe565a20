using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Installer.Common.Models;
using Installer.Mac.Services;
using Installer.Tests.MacApp;
using Printer;
using Xunit;

namespace Installer.Tests.Flow
{
    /// <summary>
    /// The setup flow for a USB printer: the printer stand-in's raw port runs in this process on a
    /// free port of 127.0.0.1 and answers PML from its SNMP values; a devices file puts it on the
    /// USB stand-in's bus (DeviceIOKit) with that port as its print channel.
    /// </summary>
    public class UsbSetupTests
    {
        private const string Serial = "E00000A000001";
        private const string DevicesVariable = "DEVICEIOKIT_DEVICES";

        private sealed class UsbPrinter : IDisposable
        {
            private static readonly string DataFile = Path.Combine(AppContext.BaseDirectory, "printer.json");
            private readonly PrintData print = PrintData.Load(DataFile);
            private readonly Raw9100 raw;

            public UsbPrinter(int initCompleted)
            {
                print.JobFolder = Directory.CreateTempSubdirectory("usb-printer-").FullName;
                SetInit(initCompleted);
                raw = Raw9100.Start(print, 0, Data);
                DevicesFile = Path.Combine(print.JobFolder, "usb-devices");
                File.WriteAllText(DevicesFile, $"vendor=0x04F9;product=0x1000;serial={Serial};name=PX-1000;vendorName=Contoso;printPort={raw.Port}\n");
            }

            public PrinterData Data { get; } = PrinterData.Load(DataFile);

            public string DevicesFile { get; }

            public void SetInit(int value) => Data.Set(new[] { KeyValuePair.Create(new OID_DeviceInitSetupCompleted().Mib.Original, (object)value) });

            public void Dispose()
            {
                raw.Dispose();
                Directory.Delete(print.JobFolder, true);
            }
        }

        [Fact]
        public void AUsbPrinterIsSetUpFromEulaToCompletedWithItsInitialSetupReadOverPml()
        {
            using var printer = new UsbPrinter(initCompleted: 0);
            using var app = new AppProcess(withVendorWeb: true, environment: (DevicesVariable, printer.DevicesFile));
            NetworkSetupTests.Agree(app);
            NetworkSetupTests.PickModel(app);

            // ChooseDevice lists the printer off the USB bus (no SNMP agent runs here); Next reads
            // it over PML: not set up yet, so InitSetup, whose re-check reads it again.
            NetworkSetupTests.ChooseFoundPrinter(app);
            app.WaitFor("TitleLabel: NSTextField \"Machine Initial Setup\"");
            app.Send("click InitCompletedCheckbox");
            app.Send("click NextButton");
            app.WaitFor("MessageText: NSTextField \"Setup Not Complete\"");
            app.Send("click OK");
            printer.SetInit(1);
            app.Send("click NextButton");

            // No usage-log switch over USB: the app store page, then Completed.
            app.WaitFor("TitleLabel: NSTextField \"Print&Scan App\"");
            app.Send("click DownloadButton");
            app.WaitFor("CompletedTitleLabel: NSTextField \"Setup Complete\"");
            app.Send("click CloseButton");
            Assert.True(app.Exited());
        }

        [Fact]
        public void OverUsbTheDeviceInfoComesAsPmlStringsAndAGoneDeviceIsAConnectionError()
        {
            using var printer = new UsbPrinter(initCompleted: 1);
            Environment.SetEnvironmentVariable(DevicesVariable, printer.DevicesFile);
            try
            {
                var device = new ADKCoreDiscoveryService().DiscoverUSBDevices().Single();
                Assert.Equal(("PX-1000", Serial, ConnectionType.USB, (ushort)0x04F9, (ushort)0x1000), (device.ModelName, device.SerialNumber, device.ConnectionType, device.Vid, device.Pid));

                // The set-up flag 1 and IPS support 1 come as the text "1" (hex 31), read as 31 - 30.
                var service = new DeviceCommunicationService();
                Assert.Equal((false, (int?)1, true, false, false, "Ver.Z 1.00"), service.GetDeviceInfo(device));

                Environment.SetEnvironmentVariable(DevicesVariable, null);
                Assert.Equal((true, null, false, false, false, string.Empty), service.GetDeviceInfo(device));
            }
            finally
            {
                Environment.SetEnvironmentVariable(DevicesVariable, null);
            }
        }
    }
}
