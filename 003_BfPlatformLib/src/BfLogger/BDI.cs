using Unity;

namespace BfLogger
{
    /// <summary>
    /// The usage-log library's own container, kept apart from RDI: the app registers its
    /// IBfPlatformLib and IPathService here.
    /// </summary>
    public static class BDI
    {
        private static readonly UnityContainer container = new UnityContainer();

        public static void RegisterType<TInterface, TType>() where TInterface : class where TType : class, TInterface
        {
            container.RegisterType<TInterface, TType>();
        }

        public static T Resolve<T>()
        {
            return container.Resolve<T>();
        }

        public static bool IsRegistered<T>()
        {
            return container.IsRegistered<T>();
        }
    }
}
