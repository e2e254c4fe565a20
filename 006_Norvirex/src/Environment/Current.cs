/*
 * Static entry point that hands out platform services. The file system, the network client factory
 * and the image factory are each built on first access through Lazy, and their getters turn a
 * missing instance into NotImplementedException. The Create methods instead return a new object on
 * every call, each bound to the concrete class named in it. The network factory is chosen by
 * Stub.SOCKET_MODE when it is first built.
 */
using Norvirex.DataControl;
using Norvirex.Environment;
using Norvirex.Imaging;
using Norvirex.IO;
using System;
using System.Threading;

namespace Norvirex.Environment
{
    /// <summary>
    /// Class encapsulates ADKCore.
    /// </summary>
    public class Current
    {
        /// <summary>
        /// PublicationOnly lets several threads run the factory at the same time on first access
        /// and keeps the first result published. An exception from a factory is not cached, so the
        /// next access tries again.
        /// </summary>
        static Lazy<BrFileSystem> _file = new Lazy<BrFileSystem>(() => { return CreateBrFileSystem(); }, LazyThreadSafetyMode.PublicationOnly);
        static Lazy<IBrNetworkClientFactory> _netClient = new Lazy<IBrNetworkClientFactory>(() => { return CreateNetworkClientFactory(); }, LazyThreadSafetyMode.PublicationOnly);
        static Lazy<IBrImageFactory> _imageFactory = new Lazy<IBrImageFactory>(() => { return CreateImageFactory(); }, LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// <para>Targeting:.NET Droid .NET iOS UWP CsWinFrm CsWinWpf MacXamarin</para>
        /// File system factory
        /// </summary>
        public static BrFileSystem FileSystem
        {
            get
            {
                var fileSystem = _file.Value;
                // A null result would be cached like any other value, so from then on every access
                // would throw here.
                if (fileSystem == null)
                {
                    throw new NotImplementedException("Sorry. This target framework is not supported.");
                }
                return fileSystem;
            }
        }

        /// <summary>
        /// <para>Targeting:.NET Droid iOS UWP CsWinFrm CsWinWpf</para>
        /// Network client factory
        /// </summary>
        public static IBrNetworkClientFactory NetworkClientFactory
        {
            get
            {
                var networkClientFactory = _netClient.Value;
                if (networkClientFactory == null)
                {
                    throw new NotImplementedException("Sorry. This target framework is not supported.");
                }
                return networkClientFactory;
            }
        }

        /// <summary>
        /// <para>Targeting:.NET Droid iOS UWP CsWinFrm CsWinWpf</para>
        /// Image factory.
        /// </summary>
        public static IBrImageFactory ImageFactory
        {
            get
            {
                var imageFactory = _imageFactory.Value;
                if (imageFactory == null)
                {
                    throw new NotImplementedException("Sorry. This target framework is not supported.");
                }
                return imageFactory;
            }
        }

        /// <summary>
        /// ADK初期化処理
        /// </summary> 
        public static void InitializeADKCore()
        {
        }

        static BrFileSystem CreateBrFileSystem()
        {
            return new BrFileSystem();
        }

        static IBrNetworkClientFactory CreateNetworkClientFactory()
        {
            // Stub and Record modes swap in substitute socket factories, and any other mode uses
            // the real network factory. The mode is read only when the Lazy first runs, so a later
            // change does not affect the cached factory.
            switch (Stub.SOCKET_MODE)
            {
                case SocketMode.Stub:  return new Norvirex.IO.StubSocket.StubSocketFactory();
                case SocketMode.Record: return new Norvirex.IO.SocketRecorder.SocketRecorderFactory();
                default: return new BrNetworkClientFactory();
            }
        }

        static IBrImageFactory CreateImageFactory()
        {
            return new MacBrImageFactory();
        }

        /// <summary>
        /// Each overload constructs a new control; unlike the properties above, nothing here is
        /// cached.
        /// </summary>
        public static IBrPhoenixControl CreatePhoenixControl(string node, string ua) {
            return new BrPhoenixControlImpl( node, ua );
        }

        public static IBrPhoenixControl CreatePhoenixControl(string node, string ua, IBrSerioControlConfig configMaybeNull) {
            return new BrPhoenixControlImpl( node, ua, configMaybeNull );
        }

        public static IBrPhoenixControl CreatePhoenixControl( IBrSerioControlConfig configMaybeNull ) {
            return new BrPhoenixControlImpl( configMaybeNull, true );
        }

        public static IBrSerioControl CreateSerioClient( IBrSerioControlConfig config ) {
            return new BrSerioControlImpl( config, true );
        }

        /// <summary>
        /// <para>Targeting:.NET Droid .NET iOS UWP MacXamarin</para>
        /// </summary>
        public static IBrFaxImageCreator CreateFaxImageCreator()
        {
            return new MacBrFaxImageCreator();
        }

        /// <remarks>
        /// iOS, MacXamarin
        /// </remarks>
        public static BrMemoryChecker CreateMemoryChecker()
        {
            // MacBrMemoryChecker reports that every image may be processed, without reading
            // available memory.
            return new MacBrMemoryChecker();
        }

        /// <remarks>
        /// XamarinMac
        /// </remarks>
        public static IBrRegionInfo CreateRegionInfo()
        {
            return new DesktopBrRegionInfo();
        }
    }
}
