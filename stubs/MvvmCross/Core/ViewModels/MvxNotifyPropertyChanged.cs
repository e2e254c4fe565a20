// Stands in for MvvmCross's property-change notification (MvxNotifyPropertyChanged, its interceptor and event args).
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using MvvmCross.Base;

namespace MvvmCross.ViewModels
{
    /// <summary>
    /// This stub's interface declares no members, unlike MvvmCross's own, which carries
    /// RaisePropertyChanged and the UI-thread switch.
    /// </summary>
    public interface IMvxNotifyPropertyChanged : INotifyPropertyChanged, INotifyPropertyChanging
    {
    }

    public enum MvxInpcInterceptionResult
    {
        NotIntercepted,
        RaisePropertyChanged,
        DoNotRaisePropertyChanged,
    }

    /// <summary>
    /// May be set on the singleton cache to let or stop notifications app-wide.
    /// </summary>
    public interface IMvxInpcInterceptor
    {
        MvxInpcInterceptionResult Intercept(IMvxNotifyPropertyChanged sender, PropertyChangedEventArgs args);

        MvxInpcInterceptionResult Intercept(IMvxNotifyPropertyChanged sender, PropertyChangingEventArgs args);
    }

    public class MvxPropertyChangingEventArgs<T> : PropertyChangingEventArgs
    {
        public MvxPropertyChangingEventArgs(string propertyName, T newValue) : base(propertyName)
        {
            NewValue = newValue;
        }

        public T NewValue { get; }

        /// <summary>
        /// Set by a handler to stop the change.
        /// </summary>
        public bool Cancel { get; set; }
    }

    public abstract class MvxNotifyPropertyChanged : MvxMainThreadDispatchingObject, IMvxNotifyPropertyChanged
    {
        private bool shouldAlwaysRaiseInpcOnUserInterfaceThread = true;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Nothing in this stub raises PropertyChanging, and it has no RaisePropertyChanging or
        /// SetProperty, both of which MvvmCross's own class has.
        /// </summary>
        public event PropertyChangingEventHandler PropertyChanging;

        public bool ShouldAlwaysRaiseInpcOnUserInterfaceThread()
        {
            return shouldAlwaysRaiseInpcOnUserInterfaceThread;
        }

        public void ShouldAlwaysRaiseInpcOnUserInterfaceThread(bool value)
        {
            shouldAlwaysRaiseInpcOnUserInterfaceThread = value;
        }

        public Task RaisePropertyChanged<T>(Expression<Func<T>> property)
        {
            return RaisePropertyChanged(this.GetPropertyNameFromExpression(property));
        }

        public Task RaisePropertyChanged([CallerMemberName] string whichProperty = "")
        {
            return RaisePropertyChanged(new PropertyChangedEventArgs(whichProperty));
        }

        /// <summary>
        /// Raised on the UI thread unless switched off; the task ends once handlers have run.
        /// </summary>
        public Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            var interceptor = MvxSingleton<IMvxSingletonCache>.Instance?.InpcInterceptor;
            if (interceptor?.Intercept(this, changedArgs) == MvxInpcInterceptionResult.DoNotRaisePropertyChanged)
            {
                return Task.CompletedTask;
            }

            void Raise() => PropertyChanged?.Invoke(this, changedArgs);
            if (ShouldAlwaysRaiseInpcOnUserInterfaceThread())
            {
                return InvokeOnMainThreadAsync(Raise, false);
            }

            Raise();
            return Task.CompletedTask;
        }
    }
}
