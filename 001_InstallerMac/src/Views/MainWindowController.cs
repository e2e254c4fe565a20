/*
 * Loads the main window from its nib and sets the window title to the app's bundle name. If any of
 * the three external server settings equals "Qas", the title gets a " [Test Mode]" suffix.
 */
using AppKit;
using Foundation;
using ObjCRuntime;
using Installer.Core.Const;
using Installer.Core.Services;

namespace Installer.Mac.Views
{
    public class MainWindowController : NSWindowController
    {
        public MainWindowController(NativeHandle handle) : base(handle)
        {
        }

        [Export("initWithCoder:")]
        public MainWindowController(NSCoder coder) : base(coder)
        {
        }

        /// <summary>
        /// Loads the window nib named after MainWindow.
        /// </summary>
        public MainWindowController() : base(nameof(MainWindow))
        {
            
        }

        public override void AwakeFromNib()
        {
            base.AwakeFromNib();
        }

        public override void LoadWindow()
        {
            base.LoadWindow();
            // Sets the title after base.LoadWindow, because Window is only available once the nib
            // has loaded.
            Window.Title = GetTitle();
        }

        private string GetTitle()
        {
            // This is an exact, case-sensitive string comparison; any one of the three settings
            // matching is enough to switch on the suffix.
            if (ApplicationService.Instance.ExternalSettings.EZServerConfig == "Qas" 
                || ApplicationService.Instance.ExternalSettings.BFirstServerConfig == "Qas" 
                || ApplicationService.Instance.ExternalSettings.LicenseManageServerConfig == "Qas")
            {
                return $"{NSBundle.MainBundle.ObjectForInfoDictionary(AppConst.BundleNameKey)} [Test Mode]";
            }
            
            return NSBundle.MainBundle.ObjectForInfoDictionary(AppConst.BundleNameKey).ToString();
        }

        new public MainWindow Window => (MainWindow)base.Window;
    }
}
