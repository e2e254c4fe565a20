// Stands in for MvvmCross's Mac platform part: the setup (presenter, main-loop dispatcher, view creator, AppKit bindings) and its singleton.
using System;
using AppKit;
using MvvmCross.Core;
using MvvmCross.IoC;
using MvvmCross.Platforms.Mac.Binding.Views;
using MvvmCross.Platforms.Mac.Presenters;
using MvvmCross.Platforms.Mac.Views;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Platforms.Mac.Core
{
    public abstract class MvxMacSetup : MvxSetup
    {
        private IMvxViewPresenter presenter;

        protected INSApplicationDelegate ApplicationDelegate { get; private set; }

        /// <summary>
        /// The application delegate and the presenter to use; without a presenter a plain
        /// MvxMacViewPresenter is made.
        /// </summary>
        public virtual void PlatformInitialize(INSApplicationDelegate applicationDelegate, IMvxViewPresenter presenter = null)
        {
            ApplicationDelegate = applicationDelegate;
            this.presenter = presenter;
        }

        protected override IMvxViewPresenter CreateViewPresenter()
        {
            return presenter ??= new MvxMacViewPresenter(ApplicationDelegate);
        }

        protected override MvxViewDispatcher CreateViewDispatcher()
        {
            return new MvxMacViewDispatcher(CreateViewPresenter());
        }

        protected override void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
            iocProvider.RegisterSingleton<IMvxMacViewCreator>(new MvxMacViewCreator());
            MvxMacTargetBindings.Register();
            base.InitializeFirstChance(iocProvider);
        }
    }

    /// <summary>
    /// The app is built through the container, so its constructor may take registered services.
    /// </summary>
    public abstract class MvxMacSetup<TApplication> : MvxMacSetup where TApplication : class, IMvxApplication
    {
        protected override IMvxApplication CreateApp()
        {
            return Mvx.IoCProvider.IoCConstruct<TApplication>();
        }
    }

    /// <summary>
    /// One setup per process, of the class the application delegate names.
    /// </summary>
    public class MvxMacSetupSingleton
    {
        private static readonly object gate = new object();
        private static Func<MvxMacSetup> setupFactory;
        private static MvxMacSetupSingleton instance;
        private readonly MvxMacSetup setup;

        private MvxMacSetupSingleton(MvxMacSetup setup)
        {
            this.setup = setup;
        }

        public static void RegisterSetupType<TMvxMacSetup>() where TMvxMacSetup : MvxMacSetup, new()
        {
            setupFactory = () => new TMvxMacSetup();
        }

        public static MvxMacSetupSingleton EnsureSingletonAvailable(INSApplicationDelegate applicationDelegate, IMvxViewPresenter presenter)
        {
            lock (gate)
            {
                if (instance == null)
                {
                    var setup = setupFactory?.Invoke() ?? throw new InvalidOperationException("No setup class is registered; the application delegate names it.");
                    setup.PlatformInitialize(applicationDelegate, presenter);
                    instance = new MvxMacSetupSingleton(setup);
                }

                return instance;
            }
        }

        public void EnsureInitialized()
        {
            setup.EnsureInitialized();
        }
    }
}
