/*
 * Entry point: initializes AppKit, then runs its event loop until the app quits.
 */
using AppKit;

namespace Installer.Mac
{
    static class MainClass
    {
        static void Main(string[] args)
        {
            NSApplication.Init();
            NSApplication.Main(args);
        }
    }
}
