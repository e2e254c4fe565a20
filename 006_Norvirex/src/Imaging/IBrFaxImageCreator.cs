/*
 * Contract for producing fax page images from a source file: a full image, a preview file of a
 * given size kept in a cache directory, and the document size and printable area for the given
 * parameters.
 */
using System;

using Norvirex.IO;
using Norvirex.Common;
using Norvirex.Common.DeviceControl;

namespace Norvirex.Imaging
{
    public interface IBrFaxImageCreator
    {
        IBrImage CreateFaxImage(IBrFileInfo sourceFile, BrFaxImageParameters param, BrFaxImageHeaderInfo headerInfo);
        IBrFileInfo CreateFaxImagePreview(IBrFileInfo sourceFile, BrFaxImageParameters param, BrFaxImageHeaderInfo headerInfo, int width, int height, IBrDirectoryInfo cacheDir);
        Tuple<AbstractBrFaxImageCreator.FaxDocumentSize, Norvirex.Common.BrDeviceMasterData.BrPrintableArea> GetImagingInfo(BrFaxImageParameters param, BrFaxImageHeaderInfo headerInfo);
    }
}
