using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Installer.Mac.Services;
using Installer.Tests.MacApp;
using Norvirex.Common.DeviceControl;
using Printer;
using Xunit;

namespace Installer.Tests.Flow
{
    /// <summary>
    /// The setup flow of the built app for a network printer: the printer stand-in runs in this
    /// process on 127.0.0.1 (SNMP on udp/161, which discovery and the device services use), the
    /// VendorWeb stand-in beside the app, discovery searches 127.0.0.1 only.
    /// </summary>
    public class NetworkSetupTests
    {
        private const string Serial = "E00000A000001";
        /// <summary>
        /// The OID text under which PrinterData keeps the initial-setup flag that SetInit changes.
        /// </summary>
        private static readonly string InitOid = new OID_DeviceInitSetupCompleted().Mib.Original;

        /// <summary>
        /// Tests that need different printer data write a changed copy under the app's HOME instead
        /// of editing this file.
        /// </summary>
        private static readonly string PrinterJson = Path.Combine(AppContext.BaseDirectory, "printer.json");

        private static PrinterHost StartPrinter(int initCompleted, string dataFile = null)
        {
            // The flag is set before Start, so the app's first read already sees it.
            var printer = new PrinterHost(PrinterData.Load(dataFile ?? PrinterJson));
            SetInit(printer, initCompleted);
            printer.Start();
            return printer;
        }

        /// <summary>
        /// Also works on a running printer, which is how the main test completes the device's
        /// initial setup in the middle of the flow.
        /// </summary>
        private static void SetInit(PrinterHost printer, int value) => printer.Data.Set(new[] { KeyValuePair.Create(InitOid, (object)value) });

        /// <summary>
        /// vendorweb.json with one of its members replaced.
        /// </summary>
        private static string VendorWebData(AppProcess app, string member, JsonNode value)
        {
            // Comments in vendorweb.json are skipped when it is parsed. The changed copy goes
            // under the app's HOME, which AppProcess.Dispose deletes.
            var data = JsonNode.Parse(File.ReadAllText(app.RepoPath("stubs", "VendorWeb", "vendorweb.json")), null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip });
            data[member] = value;
            var path = Path.Combine(app.Home, "vendorweb.json");
            File.WriteAllText(path, data.ToJsonString());
            return path;
        }

        /// <summary>
        /// Agrees to the EULA and the privacy policy (not Canada: no ICC), so SelectDevice asks the
        /// server for its model list.
        /// </summary>
        internal static void Agree(AppProcess app)
        {
            // Each page's title is awaited before its clicks are sent, so the clicks reach that
            // page and not the one before it.
            app.WaitFor("LicenseAgreementTitle:");
            app.Send("click AgreeCheckbox");
            app.Send("click NextButton");
            app.WaitFor("UsageInformationTitle:");
            app.Send("click AgreeCheckbox");
            app.Send("click NextButton");
        }

        /// <summary>
        /// SelectDevice once the busy indicator over it has closed: the model list is loaded.
        /// </summary>
        private static void WaitForModelList(AppProcess app)
        {
            // WaitFor moves past the indicator, so ModelNameTitle is only looked for in what comes
            // after it; a title printed before the indicator does not count.
            app.WaitFor("Indicator:");
            app.WaitFor("ModelNameTitle:");
        }

        /// <summary>
        /// Picks PX-1000 (the stand-in printer's model) on SelectDevice and goes on.
        /// </summary>
        internal static void PickModel(AppProcess app)
        {
            WaitForModelList(app);
            // Row 0 is the first entry that the typed name leaves in the drop-down.
            app.Send("type InputDeviceName PX-1000");
            app.Send("select DeviceDropDownTableView 0");
            app.Send("click NextButton");
            app.WaitFor("TitleLabel: NSTextField \"Choose Your Machine\"");
        }

        /// <summary>
        /// Waits for discovery to list the stand-in printer under the nib's column headers, picks
        /// it and goes on; the first row's cells.
        /// </summary>
        internal static string ChooseFoundPrinter(AppProcess app)
        {
            // The text ends at the first row's "[0] ", which only appears once discovery has
            // listed a device.
            var found = app.WaitFor("FoundDeviceTableView: NSTableView \"Model Name | Connection | IP Address; [0] ");
            app.Send("select FoundDeviceTableView 0");
            // The click is sent only after the selection has enabled Next.
            app.WaitFor("NextButton: NSButton \"Next\" state=off enabled=yes");
            app.Send("click NextButton");
            return found.Split("IP Address; [0] ").Last().Split(';', '"')[0];
        }

        [Fact]
        public void ANetworkPrinterIsSetUpFromEulaToCompletedWithConsentsUsageLogAndTheLogSwitchOnTheDevice()
        {
            // Not set up yet, so the flow has to pass through InitSetup.
            using var printer = StartPrinter(initCompleted: 0);
            using var app = new AppProcess(withVendorWeb: true);
            Agree(app);

            // SelectDevice: the bundled model (PX-3000) joined with the server's; the How-to-find dialog.
            WaitForModelList(app);
            app.Send("type InputDeviceName PX");
            // The bundled PX-3000 comes first, ahead of the server's models.
            app.WaitFor("DeviceDropDownTableView: NSTableView \"[0] PX-3000; [1] PX-1000; [2] PX-1100; [3] PX-2000\"");
            app.Send("click HowToFind");
            app.WaitFor("Guidance: NSTextField \"The model name is printed");
            app.Send("click Close");
            // Closing the guidance returns to SelectDevice.
            app.WaitFor("ModelNameTitle:");
            app.Send("select DeviceDropDownTableView 1");
            app.WaitFor("InputDeviceName: NSTextField \"PX-1000\"");
            app.Send("click NextButton");

            // ChooseDevice finds the stand-in; Next reads it over SNMP, sends the consents and
            // hands the driver package to open; the device isn't set up yet: InitSetup.
            Assert.Equal("Contoso PX-1000 | Network | 127.0.0.1", ChooseFoundPrinter(app));
            app.WaitFor("open: -W " + app.RepoPath("001_InstallerMac", "Contents", "Resources", "Installer", "ContosoDrivers.pkg"));
            app.WaitFor("TitleLabel: NSTextField \"Machine Initial Setup\"");
            app.Send("click OpenQSG");
            app.WaitFor("xdg-open: https://support.vendor.example/g/d/c2m8/PX-1000/en/us");
            app.Send("click InitCompletedCheckbox");
            app.Send("click NextButton");
            // The box is ticked, but the device still reports 0, so the app refuses to go on.
            app.WaitFor("MessageText: NSTextField \"Setup Not Complete\"");
            app.Send("click OK");
            // With the flag now 1 on the running printer, the same Next goes through.
            SetInit(printer, 1);
            app.Send("click NextButton");

            // BocLogSetup switches the usage log on by itself (not Canada); Customize switches it off.
            app.WaitFor("CurrentSettingValueLabel: NSTextField \"Sending\"");
            var device = new DeviceCommunicationService();
            Assert.Equal((false, true), device.GetBocLogStatus("127.0.0.1"));
            app.Send("click CustomizeButton");
            app.WaitFor("MessageText: NSTextField \"Machine Usage Information\"");
            app.Send("click Do not send");
            app.WaitFor("CurrentSettingValueLabel: NSTextField \"Not sending\"");
            Assert.Equal((false, false), device.GetBocLogStatus("127.0.0.1"));
            app.Send("click PPLinkButton");
            app.WaitFor("xdg-open: https://privacy.vendor.example/");
            app.Send("click NextButton");

            app.WaitFor("TitleLabel: NSTextField \"Print&Scan App\"");
            app.Send("click DownloadButton");
            app.WaitFor("open-url: https://apps.apple.com/");

            // Both texts are awaited together, so either printing order passes.
            var completed = app.WaitFor("CompletedTitleLabel: NSTextField \"Setup Complete\"", "BarcodeImage: NSImageView \"(image)\"");
            Assert.Contains("MobileAppNameLabel: NSTextField \"Mobile Connect\"", completed);
            app.Send("click OnlineRegistrationButton");
            // The registration link carries the serial read from the printer together with the
            // model.
            app.WaitFor($"xdg-open: https://support.vendor.example/g/s/appinfo/easyregist/redirect.html?c=US&lang=en&prod=PX-1000&sn={Serial}");
            app.Send("click CloseButton");
            // Closing Completed ends the app; Exited waits up to 10 seconds for that.
            Assert.True(app.Exited());

            // times: 2 waits until CLIENT_ID has appeared twice, once per consent record; the
            // checks below look for both documents.
            var consents = app.WaitForFile(Path.Combine(app.VendorWebOut, "consents.jsonl"), "\"CLIENT_ID\"", times: 2);
            Assert.Contains($"\"CLIENT_ID\":\"{Serial}\",\"CLIENT_BRANCH_ID\":\"\",\"CONSENT_DOCUMENT_ID\":\"BILET0033-001-00EN-US\",\"CONSENT_RESULT_FLG\":true", consents);
            Assert.Contains("\"CONSENT_DOCUMENT_ID\":\"BILPP0064-001-00EN-US\"", consents);
            Assert.Contains("\"PRODUCT_SERIES_NAME\":\"Contoso PX-1000\"", consents);
            // The search-ended record carries the serial and model of the device that was found.
            var usageLog = app.WaitForFile(Path.Combine(app.VendorWebOut, "usage-log.jsonl"), "\"event.name\":\"search_device_ended\"");
            Assert.Contains($"\"device.serial_no\":\"{Serial}\"", usageLog);
            Assert.Contains("\"search.device.name\":\"Contoso PX-1000\"", usageLog);
        }

        [Fact]
        public void AServerModelThatIsAlsoBundledLeavesTheServersOtherModelsListed()
        {
            using var app = new AppProcess();
            // PX-3000 is both bundled and served, yet it is listed once, and the server's PX-1000
            // still follows it.
            app.StartVendorWeb(VendorWebData(app, "products", new JsonArray("PX-3000", "PX-1000")));
            Agree(app);
            WaitForModelList(app);
            app.Send("type InputDeviceName PX");
            app.WaitFor("DeviceDropDownTableView: NSTableView \"[0] PX-3000; [1] PX-1000\"");
        }

        [Fact]
        public void WhenTheDeviceOffersMibSetsThroughItsApiTheLogSwitchGoesOverHttps()
        {
            using var app = new AppProcess(withVendorWeb: true);
            // Another write community: the printer takes no SNMP set from the app, only the API's.
            var data = JsonNode.Parse(File.ReadAllText(PrinterJson));
            data["snmp"]["writeCommunity"] = "other";
            var dataFile = Path.Combine(app.Home, "printer.json");
            File.WriteAllText(dataFile, data.ToJsonString());
            using var printer = StartPrinter(initCompleted: 1, dataFile);
            // Stores a value under the capability OID before the app reads it. Since SNMP sets
            // from the app are refused, the Sending result checked below can only have come
            // through the HttpsService.
            printer.Data.Set(new[] { KeyValuePair.Create(new BrOID.OID_PhoenixCapabilityStatus().Mib.Original, (object)new byte[] { 1, 1, 1, 1 }) });
            // HttpsService works on the same PrinterData, so a value it sets is what the final
            // SNMP read sees.
            using var https = new HttpsService(printer.Data, dataFile);
            https.Start();

            Agree(app);
            PickModel(app);
            ChooseFoundPrinter(app);
            app.WaitFor("CurrentSettingValueLabel: NSTextField \"Sending\"");
            Assert.Equal((false, true), new DeviceCommunicationService().GetBocLogStatus("127.0.0.1"));
        }

        /// <summary>
        /// The OS is made unsupported in the server's data; the region is the system locale's
        /// (ko_KP, which the server lists), not the culture that the app sets from it (ko-KR).
        /// </summary>
        [Theory]
        [InlineData("en_US.UTF-8", "Unsupported Operating System")]
        [InlineData("ko_KP.UTF-8", "Unsupported Region")]
        public void AnUnsupportedOsOrRegionAnswerShowsItsAlertWhoseCloseEndsTheApp(string lang, string title)
        {
            var version = Environment.OSVersion.Version;
            // The OS key in the server's form: a major version above 10 is used alone, so 14.2
            // gives "M14", while 10.15 gives "M10_15".
            var os = version.Major > 10 ? $"M{version.Major}" : $"M{version.Major}_{version.Minor}";
            using var app = new AppProcess(lang);
            // For ko_KP the stock data is used, whose region list already refuses it; for en_US,
            // the current OS is added to unsupportedOS.
            app.StartVendorWeb(lang == "ko_KP.UTF-8" ? null : VendorWebData(app, "unsupportedOS", new JsonArray(os)));
            Agree(app);
            app.WaitFor($"MessageText: NSTextField \"{title}\"");
            app.Send("click Close");
            Assert.True(app.Exited());
        }

        [Fact]
        public void WhenTheServerCannotBeReachedRetryAsksAgain()
        {
            // No VendorWeb is running yet, so the proxy port is closed and the model-list request
            // fails.
            using var app = new AppProcess();
            Agree(app);
            var alert = app.WaitFor("MessageText: NSTextField \"Cannot Connect to the Server\"");
            Assert.Contains("Close: NSButton", alert);
            // The server starts on the same proxy port, so Retry now reaches it.
            app.StartVendorWeb();
            app.Send("click Retry");
            WaitForModelList(app);
            app.Send("type InputDeviceName PX-1");
            // "PX-1" narrows the server's list to PX-1000 and PX-1100.
            app.WaitFor("DeviceDropDownTableView: NSTableView \"[0] PX-1000; [1] PX-1100\"");
        }

        [Fact]
        public void NothingFoundStartsTheWifiWizardAndARefreshThatFindsNothingShowsTheErrorSheet()
        {
            using var app = new AppProcess(withVendorWeb: true, environment: ("SETUPWIZARD_EXIT_CODE", "1"));
            Agree(app);
            PickModel(app);
            // Finding nothing launches the Wi-Fi setup wizard with the chosen model.
            app.WaitFor("SetupWizard: -installer -modelContoso PX-1000");
            // The refresh button has no title; the wait is for it to be enabled again once the
            // wizard has ended.
            app.WaitFor("RefreshButton: NSButton \"\" state=off enabled=yes");
            app.Send("click RefreshButton");

            var sheet = app.WaitFor("MessageTitle: NSTextField \"No Machine Found\"");
            Assert.Contains("MessageOthers: NSTextField \"No machine was found on the network.", sheet);
            app.Send("click MessageFAQ");
            app.WaitFor("open-url: https://support.vendor.example/g/d/c2f2/w/en/us/");
            app.Send("click OKButton");
            app.WaitFor("TitleLabel: NSTextField \"Choose Your Machine\"");
            // Back leads to SelectDevice.
            app.Send("click BackButton");
            app.WaitFor("ModelNameTitle:");
        }

        [Fact]
        public void ADeviceAlreadySetUpSkipsInitSetupAndAForbiddenTransferSendsNoConsent()
        {
            // Already set up, so ChooseDevice's Next skips InitSetup.
            using var printer = StartPrinter(initCompleted: 1);
            using var app = new AppProcess();
            // Transfers for US are forbidden in the server's data.
            app.StartVendorWeb(VendorWebData(app, "transferPermitted", new JsonObject { ["US"] = false }));
            Agree(app);
            PickModel(app);
            ChooseFoundPrinter(app);
            // shown holds everything printed since ChooseFoundPrinter's last wait, so the absence
            // of InitSetup's title shows that the page was skipped.
            var shown = app.WaitFor("TitleLabel: NSTextField \"Machine Usage Information\"");
            Assert.DoesNotContain("Machine Initial Setup", shown);

            // The app's log folder under the fresh HOME, where a single .log file is expected.
            var logs = Path.Combine(app.Home, "Library", "Caches", "Rendatix.Installer", "Temp", "Logs");
            // Waits until the log holds that line twice, so the sends have been reached before the
            // test checks that no consents.jsonl was written.
            app.WaitForFile(Directory.GetFiles(logs, "*.log").Single(), "Out SendAsync [EULAtoJapan : false", times: 2);
            Assert.False(File.Exists(Path.Combine(app.VendorWebOut, "consents.jsonl")));
        }
    }
}
