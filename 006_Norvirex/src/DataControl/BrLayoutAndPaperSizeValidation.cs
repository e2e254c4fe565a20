/*
 * Validation rule pairing Layout with PaperSize. It supplies only the rule name and its two item
 * names, and both sets are enum lists.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    public class BrLayoutAndPaperSizeValidation : Validation<List<BrLayout>, List<BrPaperSize>>
    {
        public BrLayoutAndPaperSizeValidation() : base()
        {
        }

        #region Validation<TItems1, TItems2> overrideds

        protected override string Name => "LayoutAndPaperSizeValidation";
        protected override string Items1Name => "Layout";
        protected override string Items2Name => "PaperSize";

        #endregion
    }
}
