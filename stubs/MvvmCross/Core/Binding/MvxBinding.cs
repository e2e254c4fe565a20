// Stands in for MvvmCross's data binding engine: one binding between a view object's property (or click) and a view model property.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Input;
using MvvmCross.Base;
using MvvmCross.Converters;

namespace MvvmCross.Binding
{
    /// <summary>
    /// Values flow both ways: from the source on attach and on its PropertyChanged, from the
    /// target on its change event (see MvxTargetBindings) or its own PropertyChanged. With no
    /// target property the source value is a command, run on the target's click.
    /// </summary>
    public class MvxBinding : MvxMainThreadDispatchingObject, IDisposable
    {
        private readonly object target;
        private readonly PropertyInfo targetProperty;
        private readonly string sourcePath;
        private readonly IMvxValueConverter converter;
        private readonly object converterParameter;
        private EventInfo targetEvent;
        private Delegate targetHandler;
        private object source;
        private bool updating;

        public MvxBinding(object target, string targetPropertyName, string sourcePath, IMvxValueConverter converter = null, object converterParameter = null)
        {
            this.target = target;
            this.sourcePath = sourcePath;
            this.converter = converter;
            this.converterParameter = converterParameter;
            if (targetPropertyName == null)
            {
                Listen(MvxTargetBindings.CommandEvents.FirstOrDefault(e => target.GetType().GetEvent(e) != null), RunCommand);
                return;
            }

            targetProperty = FindProperty(target.GetType(), targetPropertyName)
                ?? throw new ArgumentException($"{target.GetType().Name} has no property {targetPropertyName}.");
            if (target is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged += OnTargetPropertyChanged;
            }

            Listen(MvxTargetBindings.GetChangeEvent(target.GetType(), targetPropertyName), UpdateSource);
        }

        public void SetSource(object newSource)
        {
            if (source is INotifyPropertyChanged old)
            {
                old.PropertyChanged -= OnSourcePropertyChanged;
            }

            source = newSource;
            if (source is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged += OnSourcePropertyChanged;
            }

            UpdateTarget();
        }

        public void Dispose()
        {
            SetSource(null);
            targetEvent?.RemoveEventHandler(target, targetHandler);
            if (target is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged -= OnTargetPropertyChanged;
            }
        }

        private void OnSourcePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == sourcePath)
            {
                InvokeOnMainThread(UpdateTarget);
            }
        }

        private void OnTargetPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == targetProperty.Name)
            {
                UpdateSource();
            }
        }

        private void UpdateTarget()
        {
            var sourceProperty = SourceProperty();
            if (targetProperty == null || sourceProperty == null || updating)
            {
                return;
            }

            var value = sourceProperty.GetValue(source);
            if (converter != null)
            {
                value = converter.Convert(value, targetProperty.PropertyType, converterParameter, CultureInfo.CurrentUICulture);
            }

            Guarded(() => targetProperty.SetValue(target, Coerce(value, targetProperty.PropertyType)));
        }

        private void UpdateSource()
        {
            var sourceProperty = SourceProperty();
            if (sourceProperty == null || !sourceProperty.CanWrite || updating)
            {
                return;
            }

            var value = targetProperty.GetValue(target);
            if (converter != null)
            {
                value = converter.ConvertBack(value, sourceProperty.PropertyType, converterParameter, CultureInfo.CurrentUICulture);
            }

            Guarded(() => sourceProperty.SetValue(source, Coerce(value, sourceProperty.PropertyType)));
        }

        /// <summary>
        /// In this stub the command runs only if CanExecute is true at the moment of the click, and
        /// CanExecuteChanged is never watched. The click bindings in MvvmCross also enable or
        /// disable the control as the command's CanExecute changes.
        /// </summary>
        private void RunCommand()
        {
            if (SourceProperty()?.GetValue(source) is ICommand command && command.CanExecute(null))
            {
                command.Execute(null);
            }
        }

        private PropertyInfo SourceProperty()
        {
            // In this stub the whole source path is looked up as a single property name on the
            // source object. MvvmCross itself follows dotted paths such as A.B through nested
            // objects, and indexers as well.
            return source == null ? null : FindProperty(source.GetType(), sourcePath);
        }

        private void Guarded(Action update)
        {
            updating = true;
            try
            {
                update();
            }
            finally
            {
                updating = false;
            }
        }

        private void Listen(string eventName, Action action)
        {
            targetEvent = eventName == null ? null : target.GetType().GetEvent(eventName);
            if (targetEvent == null)
            {
                return;
            }

            var parameters = targetEvent.EventHandlerType.GetMethod("Invoke").GetParameters()
                .Select(p => Expression.Parameter(p.ParameterType)).ToArray();
            targetHandler = Expression.Lambda(targetEvent.EventHandlerType, Expression.Invoke(Expression.Constant(action)), parameters).Compile();
            targetEvent.AddEventHandler(target, targetHandler);
        }

        /// <summary>
        /// The property declared nearest to the object's class, so a "new" property hides the
        /// base one.
        /// </summary>
        private static PropertyInfo FindProperty(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                var property = type.GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (property != null)
                {
                    return property;
                }
            }

            return null;
        }

        /// <summary>
        /// Enums pass through their number (so a bool becomes 1 or 0 and back), strings take
        /// ToString, other values Convert.ChangeType.
        /// </summary>
        private static object Coerce(object value, Type type)
        {
            var plain = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null)
            {
                return type.IsValueType && plain == type ? Activator.CreateInstance(type) : null;
            }

            if (type.IsInstanceOfType(value))
            {
                return value;
            }

            if (value is Enum)
            {
                value = Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture);
            }

            if (plain.IsEnum)
            {
                return Enum.ToObject(plain, Convert.ChangeType(value, Enum.GetUnderlyingType(plain), CultureInfo.InvariantCulture));
            }

            return plain == typeof(string) ? value.ToString() : Convert.ChangeType(value, plain, CultureInfo.CurrentCulture);
        }
    }
}
