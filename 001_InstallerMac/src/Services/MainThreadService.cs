/*
 * Runs a delegate on the AppKit main thread through the shared application object, blocking the
 * caller until it has finished.
 */
using System;
using AppKit;
using Installer.Core.Services;

namespace Installer.Mac.Services
{
    public class MainThreadService : IMainThreadService
    {
        #region Construction
        public MainThreadService ()
        {
        }
        #endregion
            
        #region IMainThreadService implementation
        public void InvokeOnMainThreadSynchronously (Action action)
        {
            NSApplication.SharedApplication.InvokeOnMainThread(action);
        }
        #endregion
    }
}
