/*
 * Carries one enlarge or reduce setting, where EnlargeReduceType says which of Ratio, FitToPage or
 * PaperSizeScale holds the chosen value.
 */
using System;
using System.Xml.Serialization;

namespace Norvirex.DataControl
{
    #region 拡大率の設定クラス
    [Serializable]
    public class BrEnlargeReduce
    {
        public BrEnlargeReduceType EnlargeReduceType { get; private set; }
        public int Ratio { get; private set; }
        public bool FitToPage { get; private set; }
        public BrPaperSizeScale PaperSizeScale { get; private set; }
        /// <summary>
        /// Stores all four values as given, without checking that the type matches the value in
        /// use.
        /// </summary>
        public BrEnlargeReduce(BrEnlargeReduceType enlargeReduceType,
            int ratio, bool fitToPage, BrPaperSizeScale paperSizeScale)
        {
            EnlargeReduceType = enlargeReduceType;
            Ratio = ratio;
            FitToPage = fitToPage;
            PaperSizeScale = paperSizeScale;
        }
        /// <summary>
        /// Only Ratio is set here, so FitToPage stays false and PaperSizeScale keeps its default;
        /// readers must check EnlargeReduceType first.
        /// </summary>
        public BrEnlargeReduce(int ratio)
        {
            EnlargeReduceType = BrEnlargeReduceType.Ratio;
            Ratio = ratio;
        }
        /// <summary>
        /// Sets only FitToPage, leaving Ratio at 0.
        /// </summary>
        public BrEnlargeReduce(bool fitToPage)
        {
            EnlargeReduceType = BrEnlargeReduceType.FitToPage;
            FitToPage = fitToPage;
        }
        /// <summary>
        /// Sets only PaperSizeScale, leaving Ratio at 0 and FitToPage false.
        /// </summary>
        public BrEnlargeReduce(BrPaperSizeScale paperSizeScale)
        {
            EnlargeReduceType = BrEnlargeReduceType.PaperSizeScale;
            PaperSizeScale = paperSizeScale;
        }
    }
    #endregion
}
