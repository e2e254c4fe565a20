/*
 * Runs the built app as its own process through AppProcess, sends it text commands and checks the
 * window dumps it prints. Each test makes a new AppProcess, so each gets a fresh home folder and
 * its own setting files. The tests cover the first window, the route through the consent windows
 * to model selection, and the About menu.
 */
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

namespace Installer.Tests.MacApp
{
    public class AppStartTests
    {
        [Fact]
        public void StartShowsTheEulaWindowAndWritesTheSettingFileWithAClientId()
        {
            using var app = new AppProcess();
            // WaitFor returns everything printed since the last wait, so the asserts below can
            // check other lines of the same window dump without waiting again.
            var shown = app.WaitFor("LicenseAgreementTitle: NSTextField \"End User License Agreement\"");
            Assert.Contains("== Setup Assistant ==", shown);
            Assert.Contains("EULADescription: NSTextView \"Please read the following License Agreement carefully.", shown);
            Assert.Contains("NextButton: NSButton \"Next\" state=off enabled=no", shown);

            // The setting file is read as soon as the EULA title is printed, so this test needs
            // the app to have written it by then.
            var setting = File.ReadAllText(Path.Combine(app.Home, "Library", "Application Support", "com.example.setupassistant", "ApplicationSetting"));
            // The client id must be exactly 32 lowercase hex digits.
            Assert.Matches(new Regex("<ClientID>[0-9a-f]{32}</ClientID>"), setting);
        }

        [Fact]
        public void TickingTheBoxesLeadsFromEulaThroughPPAndICCToSelectDeviceInCanada()
        {
            using var app = new AppProcess("fr_CA.UTF-8", withVendorWeb: true);
            app.WaitFor("LicenseAgreementTitle:");
            app.Send("click AgreeCheckbox");
            // Waiting for enabled=yes before clicking makes sure the click is not sent while Next
            // is still disabled.
            app.WaitFor("NextButton: NSButton \"Next\" state=off enabled=yes");
            app.Send("click NextButton");
            app.WaitFor("UsageInformationTitle: NSTextField \"Privacy Policy\"");
            app.Send("click AgreeCheckbox");
            app.Send("click NextButton");
            app.WaitFor("ICCTitle: NSTextField \"Usage Information\"");
            app.Send("click NextButton");
            // Waiting for the indicator first moves the mark past it, so the next wait only
            // matches output printed after it.
            app.WaitFor("Indicator:");
            app.WaitFor("ModelNameTitle: NSTextField \"Select Your Model\"");

            // The model list joins ModelInfo.xml with the server's (the stand-in's) product names.
            app.Send("type InputDeviceName PX");
            // Typing "PX" filters the list; the expected text fixes both the four entries and the
            // order the app prints them in.
            app.WaitFor("DeviceDropDownTableView: NSTableView \"[0] PX-3000; [1] PX-1000; [2] PX-1100; [3] PX-2000\"");
        }

        [Fact]
        public void TheAboutMenuShowsTheBundleValuesAndItsButtonOpensTheLicenceList()
        {
            using var app = new AppProcess();
            app.WaitFor("LicenseAgreementTitle:");
            app.Send("menu PushAboutMenuItem:");
            var about = app.WaitFor("AppName: NSTextField \"Setup Assistant\"");
            Assert.Contains("AppVersion: NSTextField \"Version 1.0.0 (100)\"", about);
            Assert.Contains("AppCopyright: NSTextField \"Copyright © Example Corp. All rights reserved.\"", about);

            // Pressing OK on the About window leads to the list of licences, which is numbered
            // from 1.
            app.Send("click OKButton");
            var licences = app.WaitFor("LicenseContent: NSTextView \"1. Microsoft.Extensions.Logging.Abstractions");
            Assert.Contains("2. Newtonsoft.Json", licences);
            Assert.Contains("3. Unity", licences);
        }
    }
}
