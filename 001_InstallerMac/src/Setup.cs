/*
 * Registers the app's services in three containers: the MvvmCross IoC, RDI and BDI. It also
 * switches MvvmCross logging off. InitializeFirstChance runs during EnsureInitialized in
 * AppDelegate.DidFinishLaunching, so every registration here exists before that method resolves
 * IPathService, ISettingStoreToXMLService and IBfPlatformLib. The messenger is a single shared
 * instance. The RegisterType entries are resolved by type rather than pre-built here.
 */
using AppKit;
using Microsoft.Extensions.Logging;
using Foundation;
using MvvmCross.IoC;
using MvvmCross.Platforms.Mac.Core;
using MvvmCross.Platforms.Mac.Presenters;
using MvvmCross.Plugin.Messenger;
using MvvmCross;

using Installer.Core;
using Installer.Mac.Services;
using Installer.Core.DiscoveryHelper;
using Installer.Core.Services;
using Installer.Common.Services;
using Elravo.Libraries.ExecutionEnvironment;
using Elravo.Common.DI;
using BfPlatformLib;
using BfLogger;
using Microsoft.Extensions.Logging.Abstractions;

namespace Installer.Mac
{
    public class Setup : MvxMacSetup<App>
    {
        protected override void InitializeFirstChance(IMvxIoCProvider iocProvider)
        {
            base.InitializeFirstChance(iocProvider);
            // One hub instance is registered, so every subscriber and publisher share the same
            // messenger.
            Mvx.IoCProvider.RegisterSingleton(new MvxMessengerHub() as IMvxMessenger);
            Mvx.IoCProvider.RegisterType<IDiscoverService, ADKCoreDiscoveryService>();
            Mvx.IoCProvider.RegisterType<IMainThreadService, MainThreadService>();
            Mvx.IoCProvider.RegisterType<IDeviceCommunicationService, DeviceCommunicationService>();
            Mvx.IoCProvider.RegisterType<IAlertService, AlertService>();
            Mvx.IoCProvider.RegisterType<ILocaleService, LocaleService>();
            Mvx.IoCProvider.RegisterType<ICircleIndicatorService, CircleIndicatorService>();
            Mvx.IoCProvider.RegisterType<IPathService, PathService>();
            Mvx.IoCProvider.RegisterType<ISettingStoreToXMLService, SettingStoreToXMLService>();

            //RODEMライブラリ側のDIコンテナ初期化
            RDI.RegisterType<IExecutionEnvironmentInfo, Elravo.Libraries.ExecutionEnvironment.ExecutionEnvironmentInfo>();

            // BDI has its own IPathService registration, separate from the MvvmCross one above.
            BDI.RegisterType<IBfPlatformLib, BfPlatformLibrary>();
            BDI.RegisterType<Installer.Common.Services.IPathService, PathService>();
        }

        /// <summary>
        /// Both null implementations make MvvmCross drop its log output.
        /// </summary>
        protected override ILoggerProvider CreateLogProvider()
        {
            return NullLoggerProvider.Instance;
        }
        protected override ILoggerFactory CreateLogFactory()
        {
            return NullLoggerFactory.Instance;
        }
    }
}
