// Stands in for MvvmCross's IoC container: type, singleton and lazy-singleton registrations, constructor injection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace MvvmCross.IoC
{
    public interface IMvxIoCProvider
    {
        void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface;

        void RegisterType(Type interfaceType, Type type);

        void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class;

        /// <summary>
        /// The constructor runs on the first Resolve; every later Resolve returns that instance.
        /// </summary>
        void RegisterSingleton(Type interfaceType, Func<object> constructor);

        T Resolve<T>() where T : class;

        object Resolve(Type type);

        bool CanResolve(Type type);

        bool TryResolve<T>(out T resolved) where T : class;

        T IoCConstruct<T>() where T : class;

        object IoCConstruct(Type type);
    }

    public class MvxIoCResolveException : Exception
    {
        public MvxIoCResolveException(string message) : base(message)
        {
        }
    }

    public class MvxIoCProvider : IMvxIoCProvider
    {
        private readonly object gate = new object();
        private readonly Dictionary<Type, Func<object>> resolvers = new Dictionary<Type, Func<object>>();

        /// <summary>
        /// Makes a new, empty container the app-wide Mvx.IoCProvider.
        /// </summary>
        public static IMvxIoCProvider Initialize()
        {
            // Each call builds a fresh container and replaces Mvx.IoCProvider; MvvmCross's own
            // Initialize returns the existing provider once one has been made.
            var provider = new MvxIoCProvider();
            provider.RegisterSingleton<IMvxIoCProvider>(provider);
            Mvx.IoCProvider = provider;
            return provider;
        }

        public void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            RegisterType(typeof(TInterface), typeof(TType));
        }

        public void RegisterType(Type interfaceType, Type type)
        {
            Set(interfaceType, () => IoCConstruct(type));
        }

        public void RegisterSingleton<TInterface>(TInterface instance) where TInterface : class
        {
            Set(typeof(TInterface), () => instance);
        }

        public void RegisterSingleton(Type interfaceType, Func<object> constructor)
        {
            var lazy = new Lazy<object>(constructor);
            Set(interfaceType, () => lazy.Value);
        }

        public T Resolve<T>() where T : class
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type type)
        {
            Func<object> resolver;
            lock (gate)
            {
                if (!resolvers.TryGetValue(type, out resolver))
                {
                    throw new MvxIoCResolveException($"Nothing is registered for {type.FullName}.");
                }
            }

            return resolver();
        }

        public bool CanResolve(Type type)
        {
            lock (gate)
            {
                return resolvers.ContainsKey(type);
            }
        }

        public bool TryResolve<T>(out T resolved) where T : class
        {
            resolved = CanResolve(typeof(T)) ? Resolve<T>() : null;
            return resolved != null;
        }

        public T IoCConstruct<T>() where T : class
        {
            return (T)IoCConstruct(typeof(T));
        }

        /// <summary>
        /// Uses the public constructor with the most parameters that can all be resolved (or have
        /// defaults), and fills them from the container.
        /// </summary>
        public object IoCConstruct(Type type)
        {
            var constructor = type.GetConstructors()
                .OrderByDescending(c => c.GetParameters().Length)
                .FirstOrDefault(c => c.GetParameters().All(p => p.HasDefaultValue || CanResolve(p.ParameterType)));
            if (constructor == null)
            {
                throw new MvxIoCResolveException($"No constructor of {type.FullName} can be filled from the container.");
            }

            var arguments = constructor.GetParameters()
                .Select(p => CanResolve(p.ParameterType) ? Resolve(p.ParameterType) : p.DefaultValue)
                .ToArray();
            return constructor.Invoke(arguments);
        }

        private void Set(Type interfaceType, Func<object> resolver)
        {
            lock (gate)
            {
                resolvers[interfaceType] = resolver;
            }
        }
    }
}
