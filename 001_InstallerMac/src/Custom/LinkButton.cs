/*
 * Plain NSButton subclass registered with the Objective-C runtime under its own name so interface
 * files can refer to it.
 */
using AppKit;
using Foundation;
using ObjCRuntime;

namespace Installer.Mac.Custom
{
    [Register("LinkButton")]
    public class LinkButton : NSButton
    {
        public LinkButton()
        {
        }

        public LinkButton(NativeHandle handle) : base(handle)
        {
        }
    }
}
