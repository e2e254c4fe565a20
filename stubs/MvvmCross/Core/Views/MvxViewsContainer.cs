// Stands in for MvvmCross's view lookup: which view class shows which view model.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using MvvmCross.IoC;
using MvvmCross.ViewModels;

namespace MvvmCross.Views
{
    /// <summary>
    /// A platform view (controller) that shows a view model.
    /// </summary>
    public interface IMvxView
    {
        IMvxViewModel ViewModel { get; set; }
    }

    public interface IMvxViewsContainer
    {
        void Add(Type viewModelType, Type viewType);

        Type GetViewType(Type viewModelType);
    }

    /// <summary>
    /// Fills itself from assemblies: a creatable IMvxView whose most derived ViewModel property
    /// has a view model class as its type shows that view model.
    /// </summary>
    public class MvxViewsContainer : IMvxViewsContainer
    {
        private readonly Dictionary<Type, Type> views = new Dictionary<Type, Type>();

        public void AddAll(IEnumerable<Assembly> assemblies)
        {
            foreach (var viewType in assemblies.SelectMany(a => a.CreatableTypes()).Where(typeof(IMvxView).IsAssignableFrom))
            {
                var property = viewType.GetProperties()
                    .Where(p => p.Name == nameof(IMvxView.ViewModel))
                    .OrderByDescending(p => Depth(p.DeclaringType))
                    .FirstOrDefault();
                if (property != null && property.PropertyType.IsClass && typeof(IMvxViewModel).IsAssignableFrom(property.PropertyType))
                {
                    Add(property.PropertyType, viewType);
                }
            }
        }

        public void Add(Type viewModelType, Type viewType)
        {
            lock (views)
            {
                views[viewModelType] = viewType;
            }
        }

        public Type GetViewType(Type viewModelType)
        {
            lock (views)
            {
                return views.TryGetValue(viewModelType, out var viewType)
                    ? viewType
                    : throw new KeyNotFoundException($"No view shows {viewModelType.FullName}.");
            }
        }

        private static int Depth(Type type)
        {
            var depth = 0;
            for (; type != null; type = type.BaseType)
            {
                depth++;
            }

            return depth;
        }
    }
}
