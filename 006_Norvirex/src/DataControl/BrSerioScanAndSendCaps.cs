/*
 * Describes what a device reports it can do for scan-and-send jobs. The combined interface stacks
 * the constraint and base capability contracts and hands out separate scan and image-send
 * capability views. Each scan setting comes as three getters: a plain list, the same list taking a
 * boolean switch, and a name-and-alternate item list.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    public interface IBrSerioScanAndSendCaps : IBrConstrainedCaps, IBrCapsBase
    {
        IBrSerioScanCaps getScan();
        IBrSerioImageSendCaps getImageSend();
    }

    public interface IBrSerioScanCaps : IBrCapsBase
    {
        List<BrDocumentLoader> getDocumentLoaderList();
        /// <summary>
        /// What the boolean overload does is left to implementations; the parameterless form is a
        /// separate member, not a default argument.
        /// </summary>
        List<BrDocumentLoader> getDocumentLoaderList(bool trueIfWithoutAlternate);
        BrSerioNameAltItemList<BrDocumentLoader> getDocumentLoaderListWithAltItem();

        List<BrDensity> getDensityList();
        List<BrDensity> getDensityList(bool trueIfWithoutAlternate);
        BrSerioNameAltItemList<BrDensity> getDensityListWithAltItem();

        List<BrContrast> getContrastList();
        List<BrContrast> getContrastList(bool trueIfWithoutAlternate);
        BrSerioNameAltItemList<BrContrast> getContrastListWithAltItem();

        List<BrDocumentDuplex> getDocumentDuplexList();
        List<BrDocumentDuplex> getDocumentDuplexList(bool trueIfWithoutAlternate);
        BrSerioNameAltItemList<BrDocumentDuplex> getDocumentDuplexListWithAltItem();

        List<BrPageMediaSize> getPageMediaSizeList();
        List<BrPageMediaSize> getPageMediaSizeList(bool trueIfWithoutAlternate);
        BrSerioNameAltItemList<BrPageMediaSize> getPageMediaSizeListWithAltItem();
    }
}
