/*
 * Holds the psf Feature and ParameterDef elements that the XML serializer fills for one function,
 * and answers typed queries over them. Each enum getter looks up a feature by its BrPsfFeatureName
 * and converts the option names through that enum's BrEnumDictionaries table, with the enum's
 * UNKNOWN as the fallback. Each scale getter looks up a parameter definition by name, or returns
 * the caller's default when there is none. The JSON writers then put the chosen features into one
 * BrJsonObject under keys built from their types. Print, scan and image send each write their own
 * set, and toJsonObject merges all three.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    /// <summary>
    /// The psf features and parameter definitions of one Serio function (bdi:Scan, bdi:Print or
    /// bdi:ImageSend). The parameterless list getters give every option, alternates included.
    /// </summary>
    public class BrPsfLists : BrXmlBase, IBrSerioPrintCaps, IBrSerioScanCaps, IBrSerioImageSendCaps
    {
        /// <summary>
        /// The serializer puts one entry here for each psf:Feature element, in document order.
        /// </summary>
        [XmlElement("Feature", Namespace = MS_PSF)]
        public List<BrPsfFeature> psfFeatureList { get; set; }

        /// <summary>
        /// These are the ParameterDef elements, and they are read only through scale, for the two
        /// scale capabilities.
        /// </summary>
        [XmlElement("ParameterDef", Namespace = MS_PSF)]
        public List<BrPsfParameterDef> psfParameterDefList { get; set; }

        private BrSerioNameAltItemList<T> altItems<T>(BrPsfFeatureName feature, T unknown, Dictionary<T, String> table) where T : struct, IFormattable, IComparable
        {
            // Unlike names, this keeps each option as an item with its alternate beside it, which
            // is the form the JSON writers need.
            return BrSerioNameAltItemList<T>.listOf<T>(BrPsfFeature.findFirstOf(psfFeatureList, feature), BrTool.GetEnumValues<T>(), unknown, table);
        }

        /// <summary>
        /// Null when the device does not list the feature.
        /// </summary>
        private List<T> names<T>(BrPsfFeatureName feature, bool trueIfWithoutAlternate, T unknown, Dictionary<T, String> table) where T : struct, IFormattable, IComparable
        {
            // The flag, the feature and the table go to listOf, and collectionOfName then keeps
            // only the name value of each item.
            return BrSerioNameAltItem<T>.collectionOfName<T>(BrSerioNameAltItem<T>.listOf<T>(BrPsfFeature.findFirstOf(psfFeatureList, feature), trueIfWithoutAlternate, BrTool.GetEnumValues<T>(), unknown, table));
        }

        private IBrScaleCaps scale(BrPsfParameterDefName name, IBrScaleCaps defaultValue)
        {
            // Assigning the found definition to IBrScaleCaps works because BrPsfParameterDef
            // implements that interface.
            IBrScaleCaps caps = BrPsfParameterDef.findFirstOf(psfParameterDefList, name);
            // A definition the device lists always wins over the caller's default; the default is
            // used only when findFirstOf gives null.
            return (caps != null) ? caps : defaultValue;
        }

        /// <summary>
        /// Each parameterless getter passes false for the flag, and the flagged form, list form and
        /// item form all read the same feature.
        /// </summary>
        public List<BrPageOutputColor> getPageOutputColorList() { return getPageOutputColorList(false); }
        /// <summary>
        /// Every feature getter below follows this pattern: the BrPsfFeatureName picks the feature,
        /// the enum's UNKNOWN is the fallback, and its BrEnumDictionaries table maps the device
        /// strings.
        /// </summary>
        public List<BrPageOutputColor> getPageOutputColorList(bool trueIfWithoutAlternate) { return names(BrPsfFeatureName.PageOutputColor, trueIfWithoutAlternate, BrPageOutputColor.UNKNOWN, BrEnumDictionaries.PageOutputColorTable); }
        public BrSerioNameAltItemList<BrPageOutputColor> getPageOutputColorListWithAltItem() { return altItems(BrPsfFeatureName.PageOutputColor, BrPageOutputColor.UNKNOWN, BrEnumDictionaries.PageOutputColorTable); }

        public List<BrPageOutputQuality> getPageOutputQualityList() { return getPageOutputQualityList(false); }
        public List<BrPageOutputQuality> getPageOutputQualityList(bool trueIfWithoutAlternate) { return names(BrPsfFeatureName.PageOutputQuality, trueIfWithoutAlternate, BrPageOutputQuality.UNKNOWN, BrEnumDictionaries.PageOutputQualityTable); }
        public BrSerioNameAltItemList<BrPageOutputQuality> getPageOutputQualityListWithAltItem() { return altItems(BrPsfFeatureName.PageOutputQuality, BrPageOutputQuality.UNKNOWN, BrEnumDictionaries.PageOutputQualityTable); }

        public List<BrDocumentInputBin> getDocumentInputBinList() { return getDocumentInputBinList(false); }
        public List<BrDocumentInputBin> getDocumentInputBinList(bool trueIfWithoutAlternate) { return names(BrPsfFeatureName.DocumentInputBin, trueIfWithoutAlternate, BrDocumentInputBin.UNKNOWN, BrEnumDictionaries.DocumentInputBinTable); }
        public BrSerioNameAltItemList<BrDocumentInputBin> getDocumentInputBinListWithAltItem() { return altItems(BrPsfFeatureName.DocumentInputBin, BrDocumentInputBin.UNKNOWN, BrEnumDictionaries.DocumentInputBinTable); }

        /// <summary>
        /// A null defaultValue passes straight through when the device lists no PageScalingScale
        /// definition.
        /// </summary>
        public IBrScaleCaps getPageScalingScale(IBrScaleCaps defaultValue) { return scale(BrPsfParameterDefName.PageScalingScale, defaultValue); }

        public List<BrDocumentNup> getDocumentNupList() { return getDocumentNupList(false); }
        public List<BrDocumentNup> getDocumentNupList(bool trueIfWithoutAlternate) { return names(BrPsfFeatureName.DocumentNup, trueIfWithoutAlternate, BrDocumentNup.UNKNOWN, BrEnumDictionaries.DocumentNupTable); }
        public BrSerioNameAltItemList<BrDocumentNup> getDocumentNupListWithAltItem() { return altItems(BrPsfFeatureName.DocumentNup, BrDocumentNup.UNKNOWN, BrEnumDictionaries.DocumentNupTable); }

        public List<BrPageOrientation> getPageOrientationList() { return getPageOrientationList(false); }
        public List<BrPageOrientation> getPageOrientationList(bool trueIfWithoutAlternate) { return names(BrPsfFeatureName.PageOrientation, trueIfWithoutAlternate, BrPageOrientation.UNKNOWN, BrEnumDictionaries.PageOrientationTable); }
        public BrSerioNameAltItemList<BrPageOrientation> getPageOrientationListWithAltItem() { return altItems(BrPsfFeatureName.PageOrientation, BrPageOrientation.UNKNOWN, BrEnumDictionaries.PageOrientationTable); }

        public List<BrDocumentDuplex> getDocumentDuplexList() { return getDocumentDuplexList(false); }
        public List<BrDocumentDuplex> getDocumentDuplexList(bool trueIfWithoutAlternate) { return names(BrPsfFeatureName.DocumentDuplex, trueIfWithoutAlternate, BrDocumentDuplex.UNKNOWN, BrEnumDictionaries.DocumentDuplexTable); }
        public BrSerioNameAltItemList<BrDocumentDuplex> getDocumentDuplexListWithAltItem() { return altItems(BrPsfFeatureName.DocumentDuplex, BrDocumentDuplex.UNKNOWN, BrEnumDictionaries.DocumentDuplexTable); }

        public List<BrDocumentCollate> getDocumentCollateList() { return getDocumentCollateList(false); }
        public List<BrDocumentCollate> getDocumentCollateList(bool trueIfWithoutAlternate) { return names(BrPsfFeatureName.DocumentCollate, trueIfWithoutAlternate, BrDocumentCollate.UNKNOWN, BrEnumDictionaries.DocumentCollateTable); }
        public BrSerioNameAltItemList<BrDocumentCollate> getDocumentCollateListWithAltItem() { return altItems(BrPsfFeatureName.DocumentCollate, BrDocumentCollate.UNKNOWN, BrEnumDictionaries.DocumentCollateTable); }

        public IBrScaleCaps getDocumentCopiesAllPage(IBrScaleCaps defaultValue) { return scale(BrPsfParameterDefName.DocumentCopiesAllPage, defaultValue); }

        public List<BrDocumentLoader> getDocumentLoaderList() { return getDocumentLoaderList(false); }
        public List<BrDocumentLoader> getDocumentLoaderList(bool trueIfWithoutAlternate) { return names(BrPsfFeatureName.DocumentLoader, trueIfWithoutAlternate, BrDocumentLoader.UNKNOWN, BrEnumDictionaries.DocumentLoaderTable); }
        public BrSerioNameAltItemList<BrDocumentLoader> getDocumentLoaderListWithAltItem() { return altItems(BrPsfFeatureName.DocumentLoader, BrDocumentLoader.UNKNOWN, BrEnumDictionaries.DocumentLoaderTable); }

        public List<BrDensity> getDensityList() { return getDensityList(false); }
        public List<BrDensity> getDensityList(bool trueIfWithoutAlternate) { return names(BrPsfFeatureName.Density, trueIfWithoutAlternate, BrDensity.UNKNOWN, BrEnumDictionaries.DensityTable); }
        public BrSerioNameAltItemList<BrDensity> getDensityListWithAltItem() { return altItems(BrPsfFeatureName.Density, BrDensity.UNKNOWN, BrEnumDictionaries.DensityTable); }

        public List<BrContrast> getContrastList() { return getContrastList(false); }
        public List<BrContrast> getContrastList(bool trueIfWithoutAlternate) { return names(BrPsfFeatureName.Contrast, trueIfWithoutAlternate, BrContrast.UNKNOWN, BrEnumDictionaries.ContrastTable); }
        public BrSerioNameAltItemList<BrContrast> getContrastListWithAltItem() { return altItems(BrPsfFeatureName.Contrast, BrContrast.UNKNOWN, BrEnumDictionaries.ContrastTable); }

        public List<BrPageMediaSize> getPageMediaSizeList() { return getPageMediaSizeList(false); }
        public List<BrPageMediaSize> getPageMediaSizeList(bool trueIfWithoutAlternate) { return names(BrPsfFeatureName.PageMediaSize, trueIfWithoutAlternate, BrPageMediaSize.UNKNOWN, BrEnumDictionaries.PageMediaSizeTable); }
        public BrSerioNameAltItemList<BrPageMediaSize> getPageMediaSizeListWithAltItem() { return altItems(BrPsfFeatureName.PageMediaSize, BrPageMediaSize.UNKNOWN, BrEnumDictionaries.PageMediaSizeTable); }

        /// <summary>
        /// Each feature is written as the array of its options under its enum type's name.
        /// </summary>
        private void putItems<T>(BrJsonObject jo, BrSerioNameAltItemList<T> items) where T : struct, IFormattable, IComparable
        {
            // The key comes from the enum type alone, so two features converted through the same
            // enum type would share one key; each feature written here has its own type.
            jo.put(jsonKey(typeof(T)), BrSerioNameAltItem<T>.createJsonArray<T>(items));
        }

        /// <summary>
        /// Writes into the caller's object and returns that same object, which is what lets
        /// toJsonObject build all three sets in one object.
        /// </summary>
        public BrJsonObject toJsonObjectPrint(BrJsonObject jo)
        {
            putItems(jo, getPageOutputColorListWithAltItem());
            putItems(jo, getPageOutputQualityListWithAltItem());
            putItems(jo, getDocumentInputBinListWithAltItem());
            putItems(jo, getDocumentNupListWithAltItem());
            putItems(jo, getPageOrientationListWithAltItem());
            putItems(jo, getDocumentDuplexListWithAltItem());
            putItems(jo, getDocumentCollateListWithAltItem());
            // Both scale entries share the type IBrScaleCaps, so the extra name keeps their keys
            // apart. With null defaults, a missing definition reaches safeToJsonObject as null.
            jo.put(jsonKey("PageScalingScale", typeof(IBrScaleCaps)), BrUtility.safeToJsonObject(getPageScalingScale(null)));
            jo.put(jsonKey("DocumentCopiesAllPage", typeof(IBrScaleCaps)), BrUtility.safeToJsonObject(getDocumentCopiesAllPage(null)));
            return jo;
        }

        public BrJsonObject toJsonObjectScan(BrJsonObject jo)
        {
            // Scan writes DocumentDuplex as well, under the same key that print uses for it.
            putItems(jo, getDocumentLoaderListWithAltItem());
            putItems(jo, getDensityListWithAltItem());
            putItems(jo, getContrastListWithAltItem());
            putItems(jo, getDocumentDuplexListWithAltItem());
            putItems(jo, getPageMediaSizeListWithAltItem());
            return jo;
        }

        /// <summary>
        /// The image-send features are the psf ones that neither print nor scan names.
        /// </summary>
        public BrJsonObject toJsonObjectImageSend(BrJsonObject jo)
        {
            // This class has no getters for these four features, so altItems is called directly
            // with each enum's UNKNOWN and its table.
            putItems(jo, altItems(BrPsfFeatureName.ImageFileTransferProtocol, BrImageFileTransferProtocol.UNKNOWN, BrEnumDictionaries.ImageFileTransferProtocolTable));
            putItems(jo, altItems(BrPsfFeatureName.FileType, BrPhoenixFileType.UNKNOWN, BrEnumDictionaries.PhoenixFileTypeTable));
            putItems(jo, altItems(BrPsfFeatureName.JpegQuality, BrJpegQuality.UNKNOWN, BrEnumDictionaries.JpegQualityTable));
            putItems(jo, altItems(BrPsfFeatureName.PageResolution, BrPageResolution.UNKNOWN, BrEnumDictionaries.PageResolutionTable));
            return jo;
        }

        /// <summary>
        /// Every feature this list may hold, as print, scan and image send.
        /// </summary>
        public BrJsonObject toJsonObject()
        {
            // Starts from the nine print entries, then adds the scan features except
            // DocumentDuplex, which print already wrote, and ends with the four image-send ones,
            // giving 9 + 4 + 4 = 17 keys.
            BrJsonObject jo = toJsonObjectPrint(new BrJsonObject());
            putItems(jo, getDocumentLoaderListWithAltItem());
            putItems(jo, getDensityListWithAltItem());
            putItems(jo, getContrastListWithAltItem());
            putItems(jo, getPageMediaSizeListWithAltItem());
            // toJsonObjectImageSend returns the object it was given, so the whole merged result
            // comes back here.
            return toJsonObjectImageSend(jo);
        }
    }
}
