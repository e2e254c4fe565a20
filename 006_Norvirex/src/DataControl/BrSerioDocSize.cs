/*
 * Pairs each BrDocSize with its physical size in millimetres and in inches, and maps size names
 * and media-size capabilities onto BrDocSize. Both constructors are private, so the only instances
 * are the entries of DocSizes and the throwaway made for DataType. Callers look a size up in
 * DocSizes and read getSizeMm or getSizeIn.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    public class BrSerioDocSize : IBrSerioDataTypesBase
    {
        public string getDataType()
        {
            return "xs:string";
        }
        /// <summary>
        /// One shared 0 by 0 BrRealSize serves as both the millimetre and the inch size, which is
        /// what UNKNOWN maps to.
        /// </summary>
        private BrSerioDocSize()
        {
            BrRealSize nullSize = new BrRealSize(0.0, 0.0);
            sizeMm = nullSize;
            sizeIn = nullSize;
        }
        /// <summary>
        /// Takes the millimetre size first and the inch size second; swapping them would silently
        /// give wrong units.
        /// </summary>
        private BrSerioDocSize(BrRealSize mm, BrRealSize inch)
        {
            sizeMm = mm;
            sizeIn = inch;
        }
        public static string DataType
        {
            get { return new BrSerioDocSize().getDataType(); }
        }
        /// <summary>
        /// Width then height in millimetres; for A4 getSizeMm gives 210 wide and 297 high.
        /// </summary>
        private BrRealSize sizeMm;
        public BrRealSize getSizeMm()
        {
            return sizeMm;
        }
        private BrRealSize sizeIn;
        public BrRealSize getSizeIn()
        {
            return sizeIn;
        }
        /// <summary>
        /// Each entry lists width before height. For example
        /// DocSizes[BrDocSize.A4].getSizeIn().getHeight() gives 11.69. Indexing with a BrDocSize
        /// that has no entry throws KeyNotFoundException, so TryGetValue is needed when the key may
        /// be missing.
        /// </summary>
        public static Dictionary<BrDocSize, BrSerioDocSize> DocSizes = new Dictionary<BrDocSize, BrSerioDocSize>()
        {
            { BrDocSize.UNKNOWN, new BrSerioDocSize() },
            { BrDocSize.A3, new BrSerioDocSize(new BrRealSize(297, 420), new BrRealSize(11.69, 16.54)) },
            { BrDocSize.A4, new BrSerioDocSize(new BrRealSize(210, 297), new BrRealSize(8.27, 11.69)) },
            { BrDocSize.A5, new BrSerioDocSize(new BrRealSize(148, 210), new BrRealSize(5.83, 8.27)) },
            { BrDocSize.A6, new BrSerioDocSize(new BrRealSize(105, 148), new BrRealSize(4.13, 5.83)) },
            { BrDocSize.B4, new BrSerioDocSize(new BrRealSize(257, 364), new BrRealSize(10.12, 14.33)) },
            { BrDocSize.B5, new BrSerioDocSize(new BrRealSize(182, 257), new BrRealSize(7.17, 10.12)) },
            { BrDocSize.B6, new BrSerioDocSize(new BrRealSize(128, 182), new BrRealSize(5.04, 7.17)) },
            { BrDocSize.Legal, new BrSerioDocSize(new BrRealSize(215.9, 355.6), new BrRealSize(8.5, 14)) },
            { BrDocSize.Letter, new BrSerioDocSize(new BrRealSize(215.9, 279.4), new BrRealSize(8.5, 11)) },
            { BrDocSize.Hagaki, new BrSerioDocSize(new BrRealSize(100, 148), new BrRealSize(3.94, 5.83)) },
            { BrDocSize.BusinessCard, new BrSerioDocSize(new BrRealSize(55, 91), new BrRealSize(2.17, 3.58)) },
            { BrDocSize.Executive, new BrSerioDocSize(new BrRealSize(184.15, 266.7), new BrRealSize(7.25, 10.5)) },
            { BrDocSize.Times4x6, new BrSerioDocSize(new BrRealSize(101.6, 152.4), new BrRealSize(4, 6)) },
            { BrDocSize.PhotoL, new BrSerioDocSize(new BrRealSize(89, 127), new BrRealSize(3.5, 5)) },
            { BrDocSize.Photo2L, new BrSerioDocSize(new BrRealSize(320, 450), new BrRealSize(12.6, 17.72)) },
            { BrDocSize.Ledger, new BrSerioDocSize(new BrRealSize(279.4, 431.8), new BrRealSize(11, 17)) }
        };
        /// <summary>
        /// Converts through DocSizeTable, with UNKNOWN given as the default.
        /// </summary>
        public static BrDocSize nameValueOf(string name) {
            return BrTool.ConvertStringToEnum(
                BrDocSize.UNKNOWN,
                name,
                BrEnumDictionaries.DocSizeTable);
        }
        /// <summary>
        /// Each BrPageMediaSize is matched by its string in PageMediaSizeTable against
        /// DocSizeTable; a null list gives an empty array.
        /// </summary>
        public static BrDocSize[] valuesOfCaps(List<BrPageMediaSize> capslist)
        {
            if (capslist == null)
                return new BrDocSize[0];
            return BrTool.GetEnumValuesWithStringMatched<BrDocSize, BrPageMediaSize>(
                capslist,
                BrEnumDictionaries.PageMediaSizeTable,
                BrEnumDictionaries.DocSizeTable)
                .ToArray();
        }
    }
}
