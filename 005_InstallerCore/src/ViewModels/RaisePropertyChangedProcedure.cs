/*
 * Carries out property notification for InstallerMvxCommand. It builds PropertyChanged and
 * PropertyChanging event arguments, asks the MvvmCross INPC interceptor from the singleton cache
 * whether to go on, and then invokes the handler the caller passed in. Handlers are not stored
 * here; each call receives the sender and its delegate, and the only state is two boolean flags.
 * The expression and string overloads funnel into one args-based method per event kind.
 * PropertyChanged runs on the calling thread unless the UI-thread flag is set, in which case it
 * goes through the main-thread dispatcher inherited from the base class.
 */
using MvvmCross.Base;
using MvvmCross.ViewModels;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Installer.Core.ViewModels
{
    internal class RaisePropertyChangedProcedure :
        MvxMainThreadDispatchingObject
    {
        /// <summary>
        /// Compared with the interceptor's PropertyChanging result. On a match the handler is
        /// skipped and the negated Cancel flag is returned at once.
        /// </summary>
        private const MvxInpcInterceptionResult InterceptAndCancel = (MvxInpcInterceptionResult)4;

        #region === Constructor ====================================================

        public RaisePropertyChangedProcedure()
            : base()
        {
        }

        #endregion

        #region === RaisePropertyChanged method ============================

        internal Task RaisePropertyChanged<T>(IMvxNotifyPropertyChanged sender, PropertyChangedEventHandler handler, Expression<Func<T>> property)
        {
            // Turns a lambda such as () => Executable into the property name string, so both
            // overloads raise the same event arguments.
            var name = this.GetPropertyNameFromExpression(property);

            return this.RaisePropertyChanged(sender, handler, name);
        }

        internal Task RaisePropertyChanged(IMvxNotifyPropertyChanged sender, PropertyChangedEventHandler handler, string whichProperty = "")
        {
            var args = new PropertyChangedEventArgs(whichProperty);

            return this.RaisePropertyChanged(sender, handler, args);
        }

        internal Task RaiseAllPropertiesChanged(IMvxNotifyPropertyChanged sender, PropertyChangedEventHandler handler)
        {
            // An empty property name signals to listeners that every property may have changed.
            var args = new PropertyChangedEventArgs(string.Empty);

            return this.RaisePropertyChanged(sender, handler, args);
        }

        internal async Task RaisePropertyChanged(IMvxNotifyPropertyChanged sender, PropertyChangedEventHandler handler, PropertyChangedEventArgs changedArgs)
        {
            // Only DoNotRaisePropertyChanged suppresses the event. Any other interceptor result,
            // or having no interceptor, lets the event go ahead.
            if (InterceptRaisePropertyChanged(sender, changedArgs) == MvxInpcInterceptionResult.DoNotRaisePropertyChanged)
                return;

            Action raise =
                () =>
                {
                    // Null-conditional because the synchronous path does not check the handler
                    // beforehand.
                    handler?.Invoke(sender, changedArgs);
                };

            if (ShouldAlwaysRaiseInpcOnUserInterfaceThread())
            {
                // Skips the main-thread dispatch entirely when there is no subscriber.
                if (handler == null)
                {
                    return;
                }

                // The handler runs through the dispatcher inherited from
                // MvxMainThreadDispatchingObject instead of on the caller's thread.
                await InvokeOnMainThreadAsync(raise);
            }
            else
            {
                // Default path, since the flag starts false. Subscribers run on the caller's
                // thread before this method returns its task.
                raise();
            }
        }

        #endregion

        #region === IMvxNotifyPropertyChanged =======================

        /// <summary>
        /// False until the owner sets it, so notifications are raised synchronously by default.
        /// </summary>
        private bool _shouldAlwaysRaiseInpcOnUserInterfaceThread;

        internal bool ShouldAlwaysRaiseInpcOnUserInterfaceThread()
        {
            return _shouldAlwaysRaiseInpcOnUserInterfaceThread;
        }

        internal void ShouldAlwaysRaiseInpcOnUserInterfaceThread(bool value)
        {
            _shouldAlwaysRaiseInpcOnUserInterfaceThread = value;
        }

        #endregion

        #region === Should raise property changing ====================

        public bool RaisePropertyChanging<T>(T newValue, Expression<Func<T>> property)
        {
            var name = this.GetPropertyNameFromExpression(property);

            return RaisePropertyChanging(newValue, name);
        }

        public bool RaisePropertyChanging<T>(T newValue, [CallerMemberName] string whichProperty = "")
        {
            // The CallerMemberName default fills in the calling member's name only when the caller
            // omits the argument.
            var args = new MvxPropertyChangingEventArgs<T>(whichProperty, newValue);

            // Uses the three-parameter overload with no sender and a null handler, so no subscriber
            // is notified here; only the interceptor and the Cancel flag apply.
            return RaisePropertyChanging<T>(null, null, args);
        }

        public bool RaisePropertyChanging<T>(IMvxNotifyPropertyChanged sender, PropertyChangingEventHandler handler, MvxPropertyChangingEventArgs<T> changingArgs)
        {
            // The interceptor receives the same args object, so a Cancel value it sets still
            // shapes the result even though the handler is skipped.
            if (InterceptRaisePropertyChanging(sender, changingArgs) == InterceptAndCancel)
                return !changingArgs.Cancel;

            if (handler != null)
                handler(sender, changingArgs);

            // True means the change may go ahead. A handler vetoes it by setting Cancel on the
            // shared args.
            return !changingArgs.Cancel;
        }

        private bool _shouldRaisePropertyChanging;

        protected virtual MvxInpcInterceptionResult InterceptRaisePropertyChanging(IMvxNotifyPropertyChanged sender,
        PropertyChangingEventArgs changingArgs)
        {
            // With no singleton cache, or no interceptor registered in it, the result is
            // NotIntercepted and raising goes ahead.
            if (MvxSingleton<IMvxSingletonCache>.Instance != null)
            {
                var interceptor = MvxSingleton<IMvxSingletonCache>.Instance.InpcInterceptor;
                if (interceptor != null)
                {
                    return interceptor.Intercept(sender, changingArgs);
                }
            }
            return MvxInpcInterceptionResult.NotIntercepted;
        }

        public bool ShouldRaisePropertyChanging()
        {
            return _shouldRaisePropertyChanging;
        }

        public void ShouldRaisePropertyChanging(bool value)
        {
            _shouldRaisePropertyChanging = value;
        }

        /// <summary>
        /// Uses the same lookup as the PropertyChanging check, applied to PropertyChanged args;
        /// only DoNotRaisePropertyChanged stops the caller.
        /// </summary>
        internal MvxInpcInterceptionResult InterceptRaisePropertyChanged(IMvxNotifyPropertyChanged sender, PropertyChangedEventArgs changedArgs)
        {
            if (MvxSingleton<IMvxSingletonCache>.Instance != null)
            {
                var interceptor = MvxSingleton<IMvxSingletonCache>.Instance.InpcInterceptor;
                if (interceptor != null)
                {
                    return interceptor.Intercept(sender, changedArgs);
                }
            }
            return MvxInpcInterceptionResult.NotIntercepted;
        }

        #endregion
    }
}
