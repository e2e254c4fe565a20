/*
 * Starts the macOS app and localizes its menu. AwakeFromNib first loads the external config, then
 * sets the process cultures from the macOS locale, then retitles the menu items from the resource
 * strings. DidFinishLaunching quits if another copy is already running. Otherwise it creates the
 * main window and initializes MvvmCross, whose Setup fills the IoC containers resolved later in
 * the same method. It then saves the app settings, initializes the platform library with the
 * client ID, version, server URL and log folder, passes it the system proxy, and finally shows the
 * window.
 */
using AppKit;
using BfLogger;
using BfPlatformLib;
using Foundation;
using Installer.Common.Log;
using Installer.Common.Services;
using Installer.Core;
using Installer.Core.Const;
using Installer.Core.Services;
using Installer.Core.ViewModels;
using Installer.Mac.Services;
using Installer.Mac.Views;
using Installer.Resources.Strings;
using MvvmCross;
using MvvmCross.Platforms.Mac.Core;
using System;
using System.Globalization;
using System.Linq;

namespace Installer.Mac
{
    using Resources = Installer.Resources.Strings.Resources;
    [Register("AppDelegate")]
    public class AppDelegate : MvxApplicationDelegate<Setup, App>
    {
        /// <summary>
        /// Created in DidFinishLaunching; its Window hosts the presenter and is shown once
        /// initialization ends.
        /// </summary>
        MainWindowController mainWindowController;

        public override void AwakeFromNib()
        {
            var service = new ExternalConfigSettingService();
            // Loaded before launch completes, because DidFinishLaunching reads BFirstServerConfig
            // from it to choose the server URL.
            ApplicationService.Instance.ExternalSettings = service.GetExternalSetting(service.GetConfigFile());
            base.AwakeFromNib();
            // Must run before SetMenuString, so the resource strings read there follow the chosen
            // UI culture.
            SetCultureInfo();

            SetMenuString();
        }

        void SetCultureInfo()
        {
            var cultureInfo = GetCultureInfo();
            CultureInfo.CurrentCulture = cultureInfo;
            // Only the UI culture, which drives resource lookup, is switched from nb-NO to no-NO.
            // Number and date formatting keep nb-NO.
            if (cultureInfo.Name == "nb-NO")
            {
                cultureInfo = new CultureInfo("no-NO");
            }

            CultureInfo.CurrentUICulture = cultureInfo;
        }

        CultureInfo GetCultureInfo()
        {
            // Builds a name such as "en-US" from the macOS language and country codes.
            var cultureInfo = new CultureInfo(NSLocale.CurrentLocale.LanguageCode + "-" + NSLocale.CurrentLocale.CountryCode);
            // If no region can be built from the culture's LCID, falls back to the parent culture.
            // The empty-name check keeps it from falling to the invariant culture, whose name is
            // "".
            if (!TryParseToRegionInfo(cultureInfo.LCID))
            {
                if (!string.IsNullOrEmpty(cultureInfo.Parent?.ToString()))
                {
                    cultureInfo = cultureInfo.Parent;
                }
            }

            // A neutral result such as "en" becomes a specific culture such as "en-US", so
            // CurrentCulture always carries region formatting.
            if (cultureInfo.IsNeutralCulture)
            {
                cultureInfo = CultureInfo.CreateSpecificCulture(cultureInfo.Name);
            }
            return cultureInfo;
        }

        /// <summary>
        /// Returns false on any exception from the RegionInfo constructor, rather than letting it
        /// escape.
        /// </summary>
        bool TryParseToRegionInfo(int id)
        {
            try
            {
                new RegionInfo(id);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public override bool SupportsSecureRestorableState(NSApplication application)
        {
            return true;
        }

        public override void DidFinishLaunching(NSNotification notification)
        {
            DeduplicateRunningInstances();

            mainWindowController = new MainWindowController();

            var presenter = new ViewPresenter(this, mainWindowController.Window);
            var setup = MvxMacSetupSingleton.EnsureSingletonAvailable(this, presenter);
            setup.EnsureInitialized();

            // Starts the MvvmCross app flow. This has to follow EnsureInitialized, or the IoC
            // registrations would not yet exist.
            RunAppStart(null);

            var bundleVersion = NSBundle.MainBundle.ObjectForInfoDictionary(AppConst.VersionKey);
            var bundleBuildVersion = NSBundle.MainBundle.ObjectForInfoDictionary(AppConst.BuildKey);
            // Combines the Info.plist version and build values using AppConst.VersionFormat.
            var appVersion = string.Format(AppConst.VersionFormat, bundleVersion, bundleBuildVersion);

            var url = BfConstParam.BFIRST_SERVER_BASE_URL_FOR_RELEASE;

            // Only the exact value "Qas" selects the QA server. Any other value keeps the release
            // URL.
            if (ApplicationService.Instance.ExternalSettings.BFirstServerConfig == "Qas")
            {
                url = BfConstParam.BFIRST_SERVER_BASE_URL_FOR_QA;
            }

            // Settings are saved here, before AppSetting.ClientID is passed to the platform
            // library.
            var settingService = new ApplicationSettingService(global::MvvmCross.Mvx.IoCProvider.Resolve<ISettingStoreToXMLService>());
            settingService.Save();

            var pathService = Mvx.IoCProvider.Resolve<IPathService>();

            // Resolvable only because Setup registered BfPlatformLibrary in BDI during
            // EnsureInitialized above.
            IBfPlatformLib platformLib = BDI.Resolve<IBfPlatformLib>(); // インスタンスを取得するのは、BfPlatformLibrary

            platformLib.Initialize(
                    settingService.AppSetting.ClientID,
                    BFirstConstant.StoreCount,
                    BFirstConstant.StoreHour,
                    BFirstConstant.AppID,
                    appVersion,
                    BfConstParam.BFIRST_LOG_VERSION_100,
                    url,
                    pathService.GetBfirstLogFolderPath());
            var proxy = System.Net.Http.HttpClient.DefaultProxy;

            // The library receives the system proxy with the current user's default credentials
            // attached. With no proxy, the library is left unchanged.
            if (proxy != null)
            {
                proxy.Credentials = System.Net.CredentialCache.DefaultCredentials;
                platformLib.SetProxy(proxy);
            }

            mainWindowController.Window.MakeKeyAndOrderFront(this);
        }

        void DeduplicateRunningInstances()
        {
            // A count above one means another process with this bundle identifier is running
            // besides this one.
            if (NSRunningApplication.GetRunningApplications(NSBundle.MainBundle.BundleIdentifier).Count() > 1)
            {
                // ApplicationShouldTerminate answers Now, so this request is not deferred.
                NSApplication.SharedApplication.Terminate(this);
            }
        }

        public override void WillTerminate(NSNotification notification)
        {
        }

        public override bool ApplicationShouldTerminateAfterLastWindowClosed(NSApplication sender)
        {
            // Closing the last window quits the app.
            return true;
        }

        public override bool ApplicationShouldHandleReopen(NSApplication sender, bool hasVisibleWindows)
        {
            // When the Dock icon is clicked with no window visible, brings back the main window or
            // the presenter's first window. If neither exists, nothing happens.
            if (!hasVisibleWindows)
            {
                var firstWindow = NSApplication.SharedApplication.MainWindow ?? ViewPresenter.FirstWindow;
                firstWindow?.MakeKeyAndOrderFront(this);
            }
            return true;
        }

        public override NSApplicationTerminateReply ApplicationShouldTerminate(NSApplication sender)
        {
            return NSApplicationTerminateReply.Now;
        }

        #region メニュー文字列の反映
        /// <summary>
        /// メニュー文字列を言語ごとに反映する
        /// </summary>
        void SetMenuString()
        {
            AboutAppMenuItem.Title = Resources.MENU_ABOUT;
            HideAppMenuItem.Title = Resources.MENU_HIDE;
            HideOthersMenuItem.Title = Resources.MENU_HIDEOHTERS;
            ShowAllMenuItem.Title = Resources.MENU_SHOWALL;
            QuitAppMenuItem.Title = Resources.MENU_QUIT;
        }
        #endregion

        #region メニューの実装
        /// <summary>
        /// Opens the About screen as a modal dialog through its own ModalDialogService instance.
        /// </summary>
        [Action("PushAboutMenuItem:")]
        void PushAboutMenuItem(NSObject sender)
        {
            // About内容を画面表示する
            var presenter = new ModalDialogService();
            var vc = new AboutViewController()
            {
                ViewModel = new AboutViewModel()
            };
            presenter.ShowModalDialog(vc);
        }
        #endregion
        #region メニューのアウトレット
        /// <summary>
        /// Connected by name from the nib at load time. SetMenuString changes only the titles of
        /// five of these items.
        /// </summary>
        [Outlet]
        NSMenuItem AboutAppMenuItem { get; set; }

        [Outlet]
        NSMenuItem HideAppMenuItem { get; set; }

        [Outlet]
        NSMenuItem HideOthersMenuItem { get; set; }

        [Outlet]
        NSMenu MainManu { get; set; }

        [Outlet]
        NSMenuItem QuitAppMenuItem { get; set; }

        [Outlet]
        NSMenuItem ShowAllMenuItem { get; set; }
        #endregion

        /// <summary>
        /// Disposes each connected outlet and clears it, so a second call finds nulls and does
        /// nothing.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (AboutAppMenuItem != null)
            {
                AboutAppMenuItem.Dispose();
                AboutAppMenuItem = null;
            }
            if (HideAppMenuItem != null)
            {
                HideAppMenuItem.Dispose();
                HideAppMenuItem = null;
            }
            if (HideOthersMenuItem != null)
            {
                HideOthersMenuItem.Dispose();
                HideOthersMenuItem = null;
            }
            if (MainManu != null)
            {
                MainManu.Dispose();
                MainManu = null;
            }
            if (QuitAppMenuItem != null)
            {
                QuitAppMenuItem.Dispose();
                QuitAppMenuItem = null;
            }
            if (ShowAllMenuItem != null)
            {
                ShowAllMenuItem.Dispose();
                ShowAllMenuItem = null;
            }
        }
    }
}
