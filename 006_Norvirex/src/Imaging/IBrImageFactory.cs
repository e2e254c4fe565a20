/*
 * Factory contract that creates IBrImage objects from a file, raw pixels, a JPEG stream of known
 * size or a native object, or as a blank white canvas.
 */
using System.IO;

using Norvirex.IO;
using Norvirex.Common;
using Norvirex.Common.DeviceControl;

namespace Norvirex.Imaging
{
    public interface IBrImageFactory
    {
        IBrImage CreateImageObject(IBrFileInfo imageFile);
        IBrImage CreateImageObject(BrPixels pixels);
        IBrImage CreateImageObject(Stream jpegStream, int width, int height);
        IBrImage CreateImageObject(object nativeObject);
        IBrImage CreateWhiteImageObject(int width, int height);
    }
}
