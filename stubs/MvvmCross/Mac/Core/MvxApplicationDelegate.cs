// Stands in for MvvmCross's Mac platform part: the application delegate that names the setup and starts the app.
using AppKit;
using MvvmCross.ViewModels;

namespace MvvmCross.Platforms.Mac.Core
{
    public abstract class MvxApplicationDelegate : NSApplicationDelegate
    {
        /// <summary>
        /// Starts the registered app start (its first view model) once the setup has run.
        /// </summary>
        protected virtual void RunAppStart(object hint = null)
        {
            if (Mvx.IoCProvider != null && Mvx.IoCProvider.TryResolve(out IMvxAppStart startup) && !startup.IsStarted)
            {
                startup.StartAsync(hint);
            }
        }
    }

    /// <summary>
    /// Tells MvxMacSetupSingleton which setup class to make.
    /// </summary>
    public abstract class MvxApplicationDelegate<TMvxMacSetup, TApplication> : MvxApplicationDelegate
        where TMvxMacSetup : MvxMacSetup<TApplication>, new()
        where TApplication : class, IMvxApplication
    {
        protected MvxApplicationDelegate()
        {
            MvxMacSetupSingleton.RegisterSetupType<TMvxMacSetup>();
        }
    }
}
