// Stands in for MvvmCross's singleton holder and its settings cache (IMvxSingletonCache).
using MvvmCross.ViewModels;

namespace MvvmCross.Base
{
    /// <summary>
    /// Instance is the last object made of a class derived from MvxSingleton&lt;TInterface&gt;,
    /// or null while there is none.
    /// </summary>
    public abstract class MvxSingleton<TInterface> where TInterface : class
    {
        protected MvxSingleton()
        {
            Instance = this as TInterface;
        }

        public static TInterface Instance { get; private set; }
    }

    public interface IMvxSettings
    {
        bool ShouldRaisePropertyChanging { get; }
    }

    public interface IMvxSingletonCache
    {
        IMvxSettings Settings { get; }

        IMvxInpcInterceptor InpcInterceptor { get; }
    }
}
