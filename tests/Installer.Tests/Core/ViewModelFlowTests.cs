using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Common.Models;
using Installer.Core.Models;
using Installer.Core.Services;
using Installer.Core.ViewModels;
using MvvmCross;
using MvvmCross.Binding;
using MvvmCross.Binding.BindingContext;
using MvvmCross.ViewModels;
using Xunit;

namespace Installer.Tests.Core
{
    [Collection("Mvx")]
    public class ViewModelFlowTests
    {
        /// <summary>
        /// One instance serves every test here, so navigation and container state carry over from
        /// one test to the next.
        /// </summary>
        private readonly CoreTestApp app = CoreTestApp.Instance;

        [Fact]
        public async Task EulaNextIsEnabledOnlyWhenTheBoxIsTickedAndShowsPP()
        {
            // Runs the app start; Shown<EULAViewModel> then expects the EULA page to be what the
            // start opened.
            await Mvx.IoCProvider.Resolve<IMvxAppStart>().StartAsync();
            var eula = app.Shown<EULAViewModel>().ViewModel;
            // Tells the binding engine that State changes are announced by the Activated event.
            // Without this, the State binding would only flow from view model to box, and clicking
            // the box would never set IsUserAgreed.
            MvxTargetBindings.RegisterChangeEvent(typeof(FakeCheckBox), nameof(FakeCheckBox.State), nameof(FakeCheckBox.Activated));
            var next = new FakeButton();
            var box = new FakeCheckBox();
            var set = new FakePage(eula).CreateBindingSet<FakePage, EULAViewModel>();
            set.Bind(next).To(vm => vm.NextCommand);
            set.Bind(next).For(v => v.Enabled).To(vm => vm.IsUserAgreed);
            set.Bind(box).For(v => v.State).To(vm => vm.IsUserAgreed);
            set.Apply();
            // Nothing is agreed yet, so the Enabled binding leaves Next disabled.
            Assert.False(next.Enabled);

            // Each click toggles the box; the State binding carries this to IsUserAgreed, and the
            // Enabled binding carries that back to the button.
            box.Click();
            Assert.True(eula.IsUserAgreed);
            Assert.True(next.Enabled);
            box.Click();
            Assert.False(next.Enabled);
            // Setting the view model directly ticks the box.
            eula.IsUserAgreed = true;
            Assert.Equal(CheckState.On, box.State);
            // The command's own change events name the command as their sender.
            object sender = null;
            eula.NextCommand.PropertyChanged += (s, e) => sender = s;
            eula.NextCommand.RaiseCanExecuteChanged();
            Assert.Same(eula.NextCommand, sender);

            // Clicking the bound button executes NextCommand, which moves on to the privacy policy
            // page.
            next.Click();
            app.Shown<PPViewModel>();
        }

        [Fact]
        public void PPShowsIccForCanadaAndOtherwisePermitsUsageLogsAndShowsSelectDevice()
        {
            // Cleared first, so the Canada branch can be shown to record nothing.
            RecordingBfPlatformLib.Permission = null;
            var pp = app.Show<PPViewModel>();
            TestLocaleService.Canada = true;
            // With the Canada locale, Next leads to ICC and leaves the permission untouched;
            // without it, Next goes straight to SelectDevice and records permission as granted.
            pp.NextCommand.Execute();
            app.Shown<ICCViewModel>();
            Assert.Null(RecordingBfPlatformLib.Permission);

            TestLocaleService.Canada = false;
            pp.NextCommand.Execute();
            app.Shown<SelectDeviceViewModel>();
            Assert.True(RecordingBfPlatformLib.Permission);
        }

        [Fact]
        public void IccPassesTheUsersChoiceOn()
        {
            // Preset to true, so the false checked afterwards can only come from ICC passing on
            // the user's refusal.
            RecordingBfPlatformLib.Permission = true;
            var icc = app.Show<ICCViewModel>();
            icc.IsUserAgreed = false;
            icc.NextCommand.Execute();
            app.Shown<SelectDeviceViewModel>();
            Assert.False(RecordingBfPlatformLib.Permission);
            Assert.False(ApplicationService.Instance.IsUserAgreed);
            // ApplicationService.Instance is shared by the whole process, so the test sets it back
            // to agreed for the tests that follow.
            ApplicationService.Instance.IsUserAgreed = true;
        }

        [Fact]
        public void SelectDeviceFiltersAsTheUserTypesAndChooseDeviceAcceptsTheChosenModels()
        {
            ApplicationService.Instance.DeviceInfoList = new List<DeviceInformation>
            {
                new DeviceInformation { ID = 1, ModelName = "Contoso PX-100", DeviceName = "PX-100" },
                new DeviceInformation { ID = 2, ModelName = "Contoso PX-200", DeviceName = "PX-200 series" },
                new DeviceInformation { ID = 3, ModelName = "Contoso PX-205", DeviceName = "PX-200 series" },
            };
            var select = app.Show<SelectDeviceViewModel>();
            select.SourceDeviceList = new List<string> { "PX-100", "PX-200 series", "HL-300 series" };
            select.DeviceMapForSearch = new Dictionary<string, List<string>>
            {
                ["PX-100"] = new List<string> { "Contoso PX-100" },
                ["PX-200 series"] = new List<string> { "Contoso PX-200", "Contoso PX-205" },
            };

            // Matching ignores case; "px-2" keeps only "PX-200 series", and since the input is not
            // a whole listed name, Next stays disabled.
            select.DeviceName = "px-2";
            Assert.Equal(new[] { "PX-200 series" }, select.MatchedDeviceNameList);
            Assert.False(select.IsEnabled);
            // A series prefix finds the names as they are written.
            select.DeviceName = "hl-3";
            // HL-300 series has no entry in DeviceMapForSearch and is still matched, because the
            // candidates come from SourceDeviceList.
            Assert.Equal(new[] { "HL-300 series" }, select.MatchedDeviceNameList);
            // The whole name enables Next.
            select.DeviceName = "PX-200 series";
            Assert.True(select.IsEnabled);

            select.NextCommand.Execute();
            var (request, choose) = app.Shown<ChooseDeviceViewModel>();
            // TargetDeviceID joins the IDs of the DeviceInfoList entries whose model names the map
            // gives for "PX-200 series": Contoso PX-200 is 2 and Contoso PX-205 is 3, giving
            // "2,3".
            Assert.Equal("2,3", request.ParameterValues["TargetDeviceID"]);
            // Of the two discovered devices, only PX-205 belongs to the chosen series. It is
            // listed under its full model name, and PX-100 is left out.
            choose.UpdateDeviceList(new ModelInfoObject { ModelName = "PX-100", IpAddress = "127.0.0.2", ConnectionType = ConnectionType.Network });
            choose.UpdateDeviceList(new ModelInfoObject { ModelName = "PX-205", IpAddress = "127.0.0.1", ConnectionType = ConnectionType.Network });
            Assert.Equal(new[] { "Contoso PX-205" }, choose.FoundDeviceList.Select(d => d.ModelName));
        }
    }
}
