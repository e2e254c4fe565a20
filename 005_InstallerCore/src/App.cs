/*
 * Configures the MvvmCross app at startup. Every creatable type whose name ends in "Service" is
 * registered against its interfaces as a lazily created singleton, and the EULA view model is set
 * as the first screen.
 */
using MvvmCross;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace Installer.Core
{
    public class App : MvxApplication
    {
        public App()
        {
        }
        public override void Initialize()
        {
            CreatableTypes()
                .EndingWith("Service")
                .AsInterfaces()
                .RegisterAsLazySingleton();
            RegisterAppStart<Installer.Core.ViewModels.EULAViewModel>();
        }

        public override System.Threading.Tasks.Task Startup()
        {
            return base.Startup();
        }
        public override void Reset()
        {
            base.Reset();
        }
    }
}
