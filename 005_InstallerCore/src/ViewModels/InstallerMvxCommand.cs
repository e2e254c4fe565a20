/*
 * Wraps MvxCommand so a command also exposes its can-execute state as a bindable Executable
 * property with change notifications. The constructors, CanExecute and RaiseCanExecuteChanged
 * recompute Executable from the base command's predicate. The property-change members all delegate
 * to one RaisePropertyChangedProcedure instance.
 */
using MvvmCross.Base;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using Installer.Core.Extensions;

namespace Installer.Core.ViewModels
{
    public class InstallerMvxCommand : MvxCommand, IInstallerMvxCommand, IMvxNotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;

        /// <summary>
        /// The setter raises PropertyChanged on every assignment, so each CanExecute call notifies
        /// bindings even when the value did not change.
        /// </summary>
        public bool Executable { get { return executable; } private set { executable = value; RaisePropertyChanged(() => Executable); } }
        /// <summary>
        /// Field initializers run before the constructor bodies, so proc already exists when the
        /// constructors first assign Executable.
        /// </summary>
        private RaisePropertyChangedProcedure proc = new RaisePropertyChangedProcedure();
        private bool executable = true;

        public InstallerMvxCommand(Action execute, Func<bool> canExecute) : base(execute, canExecute)
        {
            Executable = base.CanExecute();
            // Raising PropertyChanging defaults to true when no MvvmCross singleton cache exists
            // yet; otherwise the app-wide setting decides.
            var defaultValue = (MvxSingleton<IMvxSingletonCache>.Instance == null || MvxSingleton<IMvxSingletonCache>.Instance.Settings.ShouldRaisePropertyChanging);
            this.ShouldRaisePropertyChanging(defaultValue);
        }

        public InstallerMvxCommand(Action execute) : base(execute)
        {
            Executable = base.CanExecute();
            var defaultValue = (MvxSingleton<IMvxSingletonCache>.Instance == null || MvxSingleton<IMvxSingletonCache>.Instance.Settings.ShouldRaisePropertyChanging);
            this.ShouldRaisePropertyChanging(defaultValue);
        }

        /// <summary>
        /// Declared with new, so this and the other hiding members run only when called through an
        /// InstallerMvxCommand reference. Calls made through MvxCommand or ICommand reach the base
        /// versions and leave Executable as it was.
        /// </summary>
        public new bool CanExecute()
        {
            Executable = base.CanExecute();
            return Executable;
        }

        public new bool CanExecute(object parameter)
        {
            Executable = base.CanExecute(parameter);
            return Executable;
        }

        public new void RaiseCanExecuteChanged()
        {
            Executable = base.CanExecute();
            base.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// The parameter is used to recompute Executable, but the base event is raised without it.
        /// </summary>
        public new void RaiseCanExecuteChanged(object parameter)
        {
            Executable = base.CanExecute(parameter);
            base.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Each member below forwards to proc, passing this and the matching event wherever the
        /// procedure needs a sender.
        /// </summary>
        public virtual void RaiseAllPropertiesChanged()
        { proc.RaiseAllPropertiesChanged(this, PropertyChanged); }
        public bool ShouldAlwaysRaiseInpcOnUserInterfaceThread()
        { return proc.ShouldAlwaysRaiseInpcOnUserInterfaceThread(); }
        public void ShouldAlwaysRaiseInpcOnUserInterfaceThread(bool value)
        { proc.ShouldAlwaysRaiseInpcOnUserInterfaceThread(value); }
        public bool ShouldRaisePropertyChanging()
        { return proc.ShouldRaisePropertyChanging(); }
        public void ShouldRaisePropertyChanging(bool value)
        { proc.ShouldRaisePropertyChanging(value); }
        public bool RaisePropertyChanging<T>(T newValue, Expression<Func<T>> propertyExpression)
        { return proc.RaisePropertyChanging(newValue, propertyExpression); }
        public bool RaisePropertyChanging<T>(T newValue, string whichProperty = "")
        { return proc.RaisePropertyChanging(newValue, whichProperty); }
        public bool RaisePropertyChanging<T>(MvxPropertyChangingEventArgs<T> changingArgs)
        { return proc.RaisePropertyChanging(this, PropertyChanging, changingArgs); }
        public System.Threading.Tasks.Task RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        { return proc.RaisePropertyChanged(this, PropertyChanged, propertyExpression); }
        public System.Threading.Tasks.Task RaisePropertyChanged(string whichProperty)
        { return proc.RaisePropertyChanged(this, PropertyChanged, whichProperty); }
        public System.Threading.Tasks.Task RaisePropertyChanged(PropertyChangedEventArgs changedArgs)
        { return proc.RaisePropertyChanged(this, PropertyChanged, changedArgs); }
    }
}
