using Norvirex.Imaging;
using System;
using System.Threading;

namespace Norvirex.Environment
{
    /// <summary>
    /// Current's imaging members, which build on the macOS image classes.
    /// </summary>
    public partial class Current
    {
        static Lazy<IBrImageFactory> _imageFactory = new Lazy<IBrImageFactory>(() => { return CreateImageFactory(); }, LazyThreadSafetyMode.PublicationOnly);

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

        static IBrImageFactory CreateImageFactory()
        {
            return new MacBrImageFactory();
        }

        /// <summary>
        /// <para>Targeting:.NET Droid .NET iOS UWP MacXamarin</para>
        /// </summary>
        public static IBrFaxImageCreator CreateFaxImageCreator()
        {
            return new MacBrFaxImageCreator();
        }
    }
}
