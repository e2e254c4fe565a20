/*
 * Wraps the MvvmCross generic command so that whether it can run is exposed as an observable
 * Executable property. Each CanExecute or RaiseCanExecuteChanged call re-evaluates the base
 * predicate and stores the result in Executable, which raises PropertyChanged. All notification
 * work is forwarded to one private RaisePropertyChangedProcedure instance. The command passes
 * itself as sender and its own events to that instance, and the instance holds the threading and
 * changing flags.
 */
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace Installer.Core.ViewModels
{
    public class InstallerMvxCommand<T> : MvxCommand<T>, IInstallerMvxCommand, IMvxNotifyPropertyChanged
    {
        /// <summary>
        /// Field initializers run before the base constructor, so this instance already exists when
        /// the constructors assign Executable.
        /// </summary>
        private RaisePropertyChangedProcedure proc = new RaisePropertyChangedProcedure();

        #region === The event indicating to properties change ======================

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;

        #endregion

        #region === The hot swapping method executability ===========

        /// <summary>
        /// Starts true but is overwritten in both constructors with the base predicate's result.
        /// </summary>
        private bool executable = true;

        public bool Executable
        {
            get
            {
                return executable;
            }

            private set
            {
                executable = value;
                // Raises PropertyChanged on every assignment, even when the value is unchanged, so
                // every CanExecute call produces a notification.
                RaisePropertyChanged(nameof(Executable));
            }
        }

        #endregion

        #region === Constructor ====================================================

        public InstallerMvxCommand(Action<T> execute)
            : base(execute)
        {
            // No subscriber can be attached yet during construction, so this notification reaches
            // only the interceptor.
            Executable = base.CanExecute();
            // Follows the global MvvmCross setting when a singleton cache exists, and falls back
            // to true when there is none.
            var shouldRaisePropertyChanging = MvxSingleton<IMvxSingletonCache>.Instance == null || MvxSingleton<IMvxSingletonCache>.Instance.Settings.ShouldRaisePropertyChanging;
            ShouldRaisePropertyChanging(shouldRaisePropertyChanging);
        }

        public InstallerMvxCommand(Action<T> execute, Func<T, bool> canExecute)
            : base(execute, canExecute)
        {
            Executable = base.CanExecute();
            var shouldRaisePropertyChanging = MvxSingleton<IMvxSingletonCache>.Instance == null || MvxSingleton<IMvxSingletonCache>.Instance.Settings.ShouldRaisePropertyChanging;
            ShouldRaisePropertyChanging(shouldRaisePropertyChanging);
        }

        #endregion

        #region === Public method =============================================

        /// <summary>
        /// Hides the base parameterless CanExecute, so callers holding a reference typed as the
        /// base class reach the base method and Executable is not refreshed.
        /// </summary>
        public new bool CanExecute()
        {
            Executable = base.CanExecute();
            return Executable;
        }

        /// <summary>
        /// Executable then reflects this particular parameter, so a later check with another
        /// parameter or none overwrites it.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            Executable = base.CanExecute(parameter);
            return Executable;
        }

        public new void RaiseCanExecuteChanged()
        {
            // Executable is refreshed before CanExecuteChanged fires, so listeners that read it in
            // response see the new value.
            Executable = base.CanExecute();
            base.RaiseCanExecuteChanged();
        }

        public void RaiseCanExecuteChanged(object parameter)
        {
            // The parameter affects only the Executable refresh; the base event is raised without
            // it.
            Executable = base.CanExecute(parameter);
            base.RaiseCanExecuteChanged();
        }

        public virtual void RaiseAllPropertiesChanged()
        {
            proc.RaiseAllPropertiesChanged(this, PropertyChanged);
        }

        #endregion

        #region === IMvxNotifyPropertyChanged =======================

        public bool ShouldAlwaysRaiseInpcOnUserInterfaceThread()
        {
            return proc.ShouldAlwaysRaiseInpcOnUserInterfaceThread();
        }

        public void ShouldAlwaysRaiseInpcOnUserInterfaceThread(bool value)
        {
            proc.ShouldAlwaysRaiseInpcOnUserInterfaceThread(value);
        }

        public bool ShouldRaisePropertyChanging()
        {
            return proc.ShouldRaisePropertyChanging();
        }

        public void ShouldRaisePropertyChanging(bool value)
        {
            proc.ShouldRaisePropertyChanging(value);
        }

        public bool RaisePropertyChanging<T1>(T1 newValue, Expression<Func<T1>> propertyExpression)
        {
            return proc.RaisePropertyChanging(newValue, propertyExpression);
        }

        public bool RaisePropertyChanging<T1>(T1 newValue, string whichProperty = "")
        {
            return proc.RaisePropertyChanging(newValue, whichProperty);
        }

        public bool RaisePropertyChanging<T1>(MvxPropertyChangingEventArgs<T1> changingArgs)
        {
            // This is the only PropertyChanging overload that hands over the command and its
            // PropertyChanging event; the two overloads above reach no subscriber.
            return proc.RaisePropertyChanging(this, PropertyChanging, changingArgs);
        }

        public Task RaisePropertyChanged<T1>(Expression<Func<T1>> property)
        {
            return proc.RaisePropertyChanged(this, PropertyChanged, property);
        }

        /// <summary>
        /// An empty name tells listeners that all properties may have changed.
        /// </summary>
        public Task RaisePropertyChanged(string whichProperty = "")
        {
            return proc.RaisePropertyChanged(this, PropertyChanged, whichProperty);
        }

        public Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        {
            return proc.RaisePropertyChanged(this, PropertyChanged, changedArgs);
        }

        #endregion
    }
}
