using Foundation;
using System.CodeDom.Compiler;

namespace Installer.Mac.Views
{
    partial class ICCView
    {
        void ReleaseDesignerOutlets()
        {
        }
    }
}
