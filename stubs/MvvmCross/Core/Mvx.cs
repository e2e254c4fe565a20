// Stands in for MvvmCross's static entry point Mvx (the app-wide IoC provider).
using MvvmCross.IoC;

namespace MvvmCross
{
    public static class Mvx
    {
        /// <summary>
        /// Set by MvxIoCProvider.Initialize, which MvxSetup calls first.
        /// </summary>
        public static IMvxIoCProvider IoCProvider { get; internal set; }
    }
}
