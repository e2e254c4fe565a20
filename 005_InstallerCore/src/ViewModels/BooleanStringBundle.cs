namespace Installer.Core.ViewModels
{
    /// <summary>
    /// Navigation parameter: whether only USB was searched, read by the error page as "IsUsbOnly".
    /// </summary>
    public class BooleanStringBundle<T>
    {
        public BooleanStringBundle(T isUsbOnly)
        {
            IsUsbOnly = isUsbOnly;
        }

        public T IsUsbOnly { get; }
    }
}
