// Stands in for MvvmCross's fluent binding sets: CreateBindingSet, Bind(..).For(..).To(..).WithConversion(..), Apply.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MvvmCross.Base;
using MvvmCross.Converters;

namespace MvvmCross.Binding.BindingContext
{
    /// <summary>
    /// Holds a view's bindings; every binding follows DataContext (the view model).
    /// </summary>
    public interface IMvxBindingContext
    {
        object DataContext { get; set; }

        void Add(MvxBinding binding);

        void ClearAllBindings();
    }

    public interface IMvxBindingContextOwner
    {
        IMvxBindingContext BindingContext { get; set; }
    }

    public class MvxBindingContext : IMvxBindingContext
    {
        private readonly List<MvxBinding> bindings = new List<MvxBinding>();
        private object dataContext;

        public MvxBindingContext(object dataContext = null)
        {
            this.dataContext = dataContext;
        }

        public object DataContext
        {
            get => dataContext;
            set
            {
                dataContext = value;
                bindings.ForEach(b => b.SetSource(value));
            }
        }

        public void Add(MvxBinding binding)
        {
            bindings.Add(binding);
            binding.SetSource(dataContext);
        }

        public void ClearAllBindings()
        {
            bindings.ForEach(b => b.Dispose());
            bindings.Clear();
        }
    }

    public static class MvxBindingContextOwnerExtensions
    {
        public static MvxFluentBindingDescriptionSet<TOwningTarget, TSource> CreateBindingSet<TOwningTarget, TSource>(this TOwningTarget self)
            where TOwningTarget : class, IMvxBindingContextOwner
        {
            return new MvxFluentBindingDescriptionSet<TOwningTarget, TSource>(self);
        }
    }

    public class MvxFluentBindingDescriptionSet<TOwningTarget, TSource> where TOwningTarget : class, IMvxBindingContextOwner
    {
        private readonly TOwningTarget owner;
        private readonly List<MvxBindingDescription> descriptions = new List<MvxBindingDescription>();

        public MvxFluentBindingDescriptionSet(TOwningTarget owner)
        {
            this.owner = owner;
        }

        public MvxFluentBindingDescription<TTarget, TSource> Bind<TTarget>(TTarget target) where TTarget : class
        {
            var description = new MvxFluentBindingDescription<TTarget, TSource>(target);
            descriptions.Add(description);
            return description;
        }

        /// <summary>
        /// Bindings whose target is null (an outlet not set) are skipped.
        /// </summary>
        public void Apply()
        {
            owner.BindingContext ??= new MvxBindingContext();
            foreach (var d in descriptions)
            {
                if (d.Target != null)
                {
                    // A description without For() passes a null target property, and this stub
                    // always treats that as a command run on the target's click event. MvvmCross
                    // instead binds to the default property registered for the target's type, such
                    // as a label's text.
                    owner.BindingContext.Add(new MvxBinding(d.Target, d.TargetProperty, d.SourcePath, d.Converter, d.ConverterParameter));
                }
            }
        }
    }

    public abstract class MvxBindingDescription
    {
        internal object Target { get; set; }

        internal string TargetProperty { get; set; }

        internal string SourcePath { get; set; }

        internal IMvxValueConverter Converter { get; set; }

        internal object ConverterParameter { get; set; }
    }

    public class MvxFluentBindingDescription<TTarget, TSource> : MvxBindingDescription
    {
        public MvxFluentBindingDescription(TTarget target)
        {
            Target = target;
        }

        public MvxFluentBindingDescription<TTarget, TSource> For<TProperty>(Expression<Func<TTarget, TProperty>> targetProperty)
        {
            TargetProperty = this.GetPropertyNameFromExpression(targetProperty);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> To<TProperty>(Expression<Func<TSource, TProperty>> sourceProperty)
        {
            SourcePath = this.GetPropertyNameFromExpression(sourceProperty);
            return this;
        }

        public MvxFluentBindingDescription<TTarget, TSource> WithConversion(IMvxValueConverter converter, object converterParameter = null)
        {
            Converter = converter;
            ConverterParameter = converterParameter;
            return this;
        }
    }
}
