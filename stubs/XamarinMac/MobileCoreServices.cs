// Plain stand-in for the macOS binding MobileCoreServices: the uniform type identifiers of the image formats.
namespace MobileCoreServices
{
    public static class UTType
    {
        public const string JPEG = "public.jpeg";
        public const string PNG = "public.png";
        public const string BMP = "com.microsoft.bmp";
        public const string TIFF = "public.tiff";
    }
}
