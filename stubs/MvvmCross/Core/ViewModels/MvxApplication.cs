// Stands in for MvvmCross's application object and app start.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using MvvmCross.IoC;
using MvvmCross.Views;

namespace MvvmCross.ViewModels
{
    public interface IMvxApplication
    {
        /// <summary>
        /// Assemblies CreatableTypes() looks in: the app's own, and those the setup adds.
        /// </summary>
        List<Assembly> CreatableAssemblies { get; }

        void Initialize();

        Task Startup();

        void Reset();
    }

    public abstract class MvxApplication : IMvxApplication
    {
        protected MvxApplication()
        {
            CreatableAssemblies = new List<Assembly> { GetType().Assembly };
        }

        public List<Assembly> CreatableAssemblies { get; }

        public virtual void Initialize()
        {
        }

        public virtual Task Startup()
        {
            return Task.CompletedTask;
        }

        public virtual void Reset()
        {
        }

        protected IEnumerable<Type> CreatableTypes()
        {
            return CreatableAssemblies.Distinct().SelectMany(a => a.CreatableTypes());
        }

        protected void RegisterAppStart<TViewModel>() where TViewModel : IMvxViewModel
        {
            Mvx.IoCProvider.RegisterSingleton<IMvxAppStart>(new MvxAppStart<TViewModel>(this));
        }
    }

    public interface IMvxAppStart
    {
        bool IsStarted { get; }

        Task StartAsync(object hint = null);
    }

    /// <summary>
    /// Runs the application's Startup, then shows the first view model.
    /// </summary>
    public class MvxAppStart<TViewModel> : IMvxAppStart where TViewModel : IMvxViewModel
    {
        private readonly IMvxApplication application;

        public MvxAppStart(IMvxApplication application)
        {
            this.application = application;
        }

        public bool IsStarted { get; private set; }

        public async Task StartAsync(object hint = null)
        {
            // Every call runs Startup and shows the first view model again; MvvmCross's own app
            // start returns at once when a start has already begun.
            await application.Startup().ConfigureAwait(false);
            IsStarted = true;
            await Mvx.IoCProvider.Resolve<IMvxViewDispatcher>().ShowViewModel(new MvxViewModelRequest(typeof(TViewModel))).ConfigureAwait(false);
        }
    }
}
