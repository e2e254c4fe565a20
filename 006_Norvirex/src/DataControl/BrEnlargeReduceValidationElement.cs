/*
 * Immutable description of one allowed enlarge/reduce setting, used as the second item set of the
 * layout and enlarge/reduce validation. EnlargeReduceType tells which of Ratio, FitToPage or
 * PaperSizeScale the entry carries.
 */
namespace Norvirex.DataControl
{
    public class BrEnlargeReduceValidationElement
    {
        public BrEnlargeReduceType EnlargeReduceType { get; private set; }

        public BrValueRange Ratio { get; private set; }

        public bool FitToPage { get; private set; }

        public BrPaperSizeScale PaperSizeScale { get; private set; }

        public BrEnlargeReduceValidationElement(
            BrEnlargeReduceType enlargeReduceType,
            BrValueRange ratio,
            bool fitToPage,
            BrPaperSizeScale paperSizeScale)
        {
            EnlargeReduceType = enlargeReduceType;
            Ratio = ratio;
            FitToPage = fitToPage;
            PaperSizeScale = paperSizeScale;
        }

        /// <summary>
        /// Each single-value constructor sets the type to match its argument and leaves the other
        /// fields at their type defaults, so callers should check EnlargeReduceType before reading
        /// a value.
        /// </summary>
        public BrEnlargeReduceValidationElement(BrValueRange ratio)
        {
            EnlargeReduceType = BrEnlargeReduceType.Ratio;
            Ratio = ratio;
        }

        public BrEnlargeReduceValidationElement(bool fitToPage)
        {
            EnlargeReduceType = BrEnlargeReduceType.FitToPage;
            FitToPage = fitToPage;
        }

        public BrEnlargeReduceValidationElement(BrPaperSizeScale paperSizeScale)
        {
            EnlargeReduceType = BrEnlargeReduceType.PaperSizeScale;
            PaperSizeScale = paperSizeScale;
        }
    }
}
