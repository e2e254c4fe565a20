// Stands in for MvvmCross's setup: it builds the container, the framework services and the app, in order.
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Extensions.Logging;
using MvvmCross.Base;
using MvvmCross.IoC;
using MvvmCross.Navigation;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;
using MvvmCross.Views;

namespace MvvmCross.Core
{
    /// <summary>
    /// EnsureInitialized: a new container; the log factory and provider; the view dispatcher
    /// (also the main-thread dispatcher), view model loader, navigation service and views
    /// container; InitializeFirstChance; the app (its CreatableAssemblies get the view assemblies)
    /// and its Initialize; InitializeLastChance.
    /// </summary>
    public abstract class MvxSetup
    {
        private readonly object gate = new object();
        private bool initialized;

        public void EnsureInitialized()
        {
            lock (gate)
            {
                if (initialized)
                {
                    return;
                }

                initialized = true;
                var iocProvider = MvxIoCProvider.Initialize();
                var logFactory = CreateLogFactory();
                if (logFactory != null)
                {
                    iocProvider.RegisterSingleton(logFactory);
                }

                var logProvider = CreateLogProvider();
                if (logProvider != null)
                {
                    iocProvider.RegisterSingleton(logProvider);
                }

                var viewDispatcher = CreateViewDispatcher();
                iocProvider.RegisterSingleton<IMvxViewDispatcher>(viewDispatcher);
                iocProvider.RegisterSingleton<IMvxMainThreadAsyncDispatcher>(viewDispatcher);
                iocProvider.RegisterSingleton<IMvxViewModelLoader>(new MvxViewModelLoader());
                iocProvider.RegisterSingleton<IMvxNavigationService>(new MvxNavigationService(viewDispatcher));
                var viewsContainer = new MvxViewsContainer();
                viewsContainer.AddAll(GetViewAssemblies());
                iocProvider.RegisterSingleton<IMvxViewsContainer>(viewsContainer);
                InitializeFirstChance(iocProvider);

                var app = CreateApp();
                app.CreatableAssemblies.AddRange(GetViewAssemblies());
                iocProvider.RegisterSingleton(app);
                app.Initialize();
                InitializeLastChance(iocProvider);
            }
        }

        /// <summary>
        /// The platform's presenter, handed to the default view dispatcher.
        /// </summary>
        protected abstract IMvxViewPresenter CreateViewPresenter();

        /// <summary>
        /// A platform overrides this to return a dispatcher that posts to its main loop.
        /// </summary>
        protected virtual MvxViewDispatcher CreateViewDispatcher()
        {
            return new MvxViewDispatcher(CreateViewPresenter());
        }

        protected abstract IMvxApplication CreateApp();

        /// <summary>
        /// The assembly of the concrete setup class: the platform's views and services.
        /// </summary>
        protected virtual IEnumerable<Assembly> GetViewAssemblies()
        {
            return new[] { GetType().Assembly };
        }

        protected virtual void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
        }

        protected virtual void InitializeLastChance(IMvxIoCProvider iocProvider)
        {
        }

        protected virtual ILoggerProvider CreateLogProvider()
        {
            return null;
        }

        protected virtual ILoggerFactory CreateLogFactory()
        {
            return null;
        }
    }

    /// <summary>
    /// The app is built through the container, so its constructor may take registered services.
    /// </summary>
    public abstract class MvxSetup<TApplication> : MvxSetup where TApplication : class, IMvxApplication
    {
        protected override IMvxApplication CreateApp()
        {
            return Mvx.IoCProvider.IoCConstruct<TApplication>();
        }
    }
}
