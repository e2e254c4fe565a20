/*
 * Lists the print settings a device offers, in the same shape as the scan capabilities: for each
 * setting a plain list, a list taking a boolean switch, and a name-and-alternate item list.
 * Scaling and copy count are the exceptions and return a single scale capability object instead of
 * a list.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    public interface IBrSerioPrintCaps : IBrCapsBase
    {
        List<BrPageOutputColor> getPageOutputColorList();
        List<BrPageOutputColor> getPageOutputColorList(bool trueIfWithoutAlternate);
        BrSerioNameAltItemList<BrPageOutputColor> getPageOutputColorListWithAltItem();

        List<BrPageOutputQuality> getPageOutputQualityList();
        List<BrPageOutputQuality> getPageOutputQualityList(bool trueIfWithoutAlternate);
        BrSerioNameAltItemList<BrPageOutputQuality> getPageOutputQualityListWithAltItem();

        List<BrDocumentInputBin> getDocumentInputBinList();
        List<BrDocumentInputBin> getDocumentInputBinList(bool trueIfWithoutAlternate);
        BrSerioNameAltItemList<BrDocumentInputBin> getDocumentInputBinListWithAltItem();

        /// <summary>
        /// Unlike the list getters, this returns one scale object and takes a default of the same
        /// type as its argument.
        /// </summary>
        IBrScaleCaps getPageScalingScale(IBrScaleCaps defaultValue);

        List<BrDocumentNup> getDocumentNupList();
        List<BrDocumentNup> getDocumentNupList(bool trueIfWithoutAlternate);
        BrSerioNameAltItemList<BrDocumentNup> getDocumentNupListWithAltItem();

        List<BrPageOrientation> getPageOrientationList();
        List<BrPageOrientation> getPageOrientationList(bool trueIfWithoutAlternate);
        BrSerioNameAltItemList<BrPageOrientation> getPageOrientationListWithAltItem();

        List<BrDocumentDuplex> getDocumentDuplexList();
        List<BrDocumentDuplex> getDocumentDuplexList(bool trueIfWithoutAlternate);
        BrSerioNameAltItemList<BrDocumentDuplex> getDocumentDuplexListWithAltItem();

        List<BrDocumentCollate> getDocumentCollateList();
        List<BrDocumentCollate> getDocumentCollateList(bool trueIfWithoutAlternate);
        BrSerioNameAltItemList<BrDocumentCollate> getDocumentCollateListWithAltItem();

        /// <summary>
        /// Copy count has the same shape as the scaling getter: a scale object plus a
        /// caller-supplied default.
        /// </summary>
        IBrScaleCaps getDocumentCopiesAllPage(IBrScaleCaps defaultValue);
    }
}
