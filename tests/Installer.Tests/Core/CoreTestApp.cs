/*
 * Sets up the core MvvmCross App once per test run, with a presenter that records each view model
 * shown instead of building views. It also gives tests doubles for the platform services, plus
 * fake buttons, check boxes and a page to bind to. Show clears older records, asks the view
 * dispatcher to show a view model, and takes the record that follows. The static Canada and
 * Permission switches are shared by every test.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using BfLogger;
using Installer.Core;
using Installer.Core.Services;
using MvvmCross;
using MvvmCross.Binding.BindingContext;
using MvvmCross.Core;
using MvvmCross.IoC;
using MvvmCross.Plugin.Messenger;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;
using Xunit;

namespace Installer.Tests.Core
{
    /// <summary>
    /// The core app on the MvvmCross replacement, once per test run; the Mac services it resolves
    /// are the doubles below, which App.Initialize registers as "...Service" classes.
    /// </summary>
    public sealed class CoreTestApp
    {
        /// <summary>
        /// Lazy runs the setup once, on first use of Instance; its default mode lets only one
        /// thread create the value.
        /// </summary>
        private static readonly Lazy<CoreTestApp> instance = new Lazy<CoreTestApp>(() => new CoreTestApp());

        private CoreTestApp()
        {
            // The recording library is registered before setup starts, so it is already in place
            // while setup runs.
            BDI.RegisterType<IBfPlatformLib, RecordingBfPlatformLib>();
            new TestSetup(Presenter).EnsureInitialized();
        }

        public static CoreTestApp Instance => instance.Value;

        /// <summary>
        /// Property initializers run before the constructor body, so the presenter exists when
        /// TestSetup receives it.
        /// </summary>
        public RecordingPresenter Presenter { get; } = new RecordingPresenter();

        public T Show<T>() where T : IMvxViewModel
        {
            // Leftover records from earlier shows are drained, so Shown<T> takes the one that this
            // call produces.
            while (Presenter.Shown.TryTake(out _))
            {
            }

            Mvx.IoCProvider.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(T))).Wait();
            return Shown<T>().ViewModel;
        }

        public (MvxViewModelRequest Request, T ViewModel) Shown<T>()
        {
            // Waits up to 5000 ms for the next record. It fails if none comes or if the view model
            // is not of type T.
            Assert.True(Presenter.Shown.TryTake(out var shown, 5000), $"{typeof(T).Name} was not shown.");
            return (shown.Request, Assert.IsType<T>(shown.ViewModel));
        }

        private class TestSetup : MvxSetup<App>
        {
            private readonly IMvxViewPresenter presenter;

            public TestSetup(IMvxViewPresenter presenter)
            {
                this.presenter = presenter;
            }

            protected override IMvxViewPresenter CreateViewPresenter() => presenter;

            protected override void InitializeFirstChance(IMvxIoCProvider iocProvider)
            {
                // The messenger hub is registered in the first-chance step, before the App's own
                // initialization.
                iocProvider.RegisterSingleton(new MvxMessengerHub() as IMvxMessenger);
            }
        }
    }

    public class RecordingPresenter : MvxViewPresenter
    {
        public BlockingCollection<(MvxViewModelRequest Request, IMvxViewModel ViewModel)> Shown { get; } = new();

        public override Task<bool> Show(MvxViewModelRequest request)
        {
            // The view model is loaded through the registered loader and recorded with its
            // request; no view is created.
            Shown.Add((request, Mvx.IoCProvider.Resolve<IMvxViewModelLoader>().LoadViewModel(request)));
            return Task.FromResult(true);
        }

        public override Task<bool> Close(IMvxViewModel viewModel) => Task.FromResult(true);
    }

    public class TestLocaleService : ILocaleService
    {
        /// <summary>
        /// Static because the container creates the service; tests set it directly.
        /// </summary>
        public static bool Canada { get; set; }

        public bool IsCanada() => Canada;

        public string GetCountryCode() => Canada ? "CA" : "US";

        public string GetLanguageCode() => "en";
    }

    public class InlineMainThreadService : IMainThreadService
    {
        /// <summary>
        /// Runs the action at once on the calling thread.
        /// </summary>
        public void InvokeOnMainThreadSynchronously(Action action) => action();
    }

    public class SilentAlertService : IAlertService
    {
        public void ShowAlert(string title, string messsage, params AlertButton[] buttons)
        {
        }
    }

    public class SilentCircleIndicatorService : ICircleIndicatorService
    {
        public void ShowCircleIndicator(MvxViewModel vm)
        {
        }

        public void CloseCircleIndicator(IMvxMessenger messenger)
        {
        }
    }

    public class RecordingBfPlatformLib : IBfPlatformLib
    {
        /// <summary>
        /// Null until SetPermission is called or a test sets it, so tests can tell "never set" from
        /// false.
        /// </summary>
        public static bool? Permission { get; set; }

        public void SetPermission(bool isPermitted) => Permission = isPermitted;

        public void Initialize(string clientId, int rotateLines, int remainingHours, string appId, string appVersion, string logVersion, string serverBaseUrl, string logBaseDir)
        {
        }

        public void SetProxy(object proxy)
        {
        }

        public Task WriteLog(Dictionary<string, string> log) => Task.CompletedTask;

        public Task ForceUpload() => Task.CompletedTask;

        public void SetUserValue(string appLaunchMode = "normal", string appUserStatus = "--------", string deviceName = "", string deviceSerialNo = "")
        {
        }

        public void SetDeviceValue(string deviceName = "", string deviceSerialNo = "")
        {
        }
    }

    public enum CheckState
    {
        Off,
        On,
    }

    /// <summary>
    /// View objects as a platform would give them: a click event, and properties to bind.
    /// </summary>
    public class FakeButton
    {
        public event EventHandler Activated;

        public bool Enabled { get; set; } = true;

        public void Click()
        {
            // A disabled button raises nothing when clicked.
            if (Enabled)
            {
                Activated?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    public class FakeCheckBox
    {
        public event EventHandler Activated;

        public CheckState State { get; set; }

        public void Click()
        {
            // The state flips before the event is raised, so handlers see the new state, e.g. Off
            // becomes On.
            State = State == CheckState.On ? CheckState.Off : CheckState.On;
            Activated?.Invoke(this, EventArgs.Empty);
        }
    }

    public class FakePage : IMvxBindingContextOwner
    {
        public FakePage(object viewModel)
        {
            // The binding context wraps the view model, so bindings can be made between it and the
            // fake controls.
            BindingContext = new MvxBindingContext(viewModel);
        }

        public IMvxBindingContext BindingContext { get; set; }
    }
}
