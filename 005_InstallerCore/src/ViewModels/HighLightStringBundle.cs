namespace Installer.Core.ViewModels
{
    /// <summary>
    /// Navigation parameter: the device's BOC log status, read by the next page as "BOCStatus".
    /// </summary>
    public class HighLightStringBundle<T>
    {
        public HighLightStringBundle(T bocStatus)
        {
            BOCStatus = bocStatus;
        }

        public T BOCStatus { get; }
    }
}
