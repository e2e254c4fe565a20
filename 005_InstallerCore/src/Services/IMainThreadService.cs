/*
 * Contract for running an action on the main thread; the member name marks the call as
 * synchronous.
 */
using System;

namespace Installer.Core.Services
{
    public interface IMainThreadService
    {
        void InvokeOnMainThreadSynchronously(Action action);
    }
}
