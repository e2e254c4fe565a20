/*
 * Validation rule pairing Layout with EnlargeReduce. It only supplies the rule name and its two
 * item names to the Validation base, with Layout values as the first set and
 * BrEnlargeReduceValidationElement entries as the second.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    /// <summary>
    /// BrLayoutAndEnlargeReduceValidation
    /// </summary>
    public class BrLayoutAndEnlargeReduceValidation : Validation<List<BrLayout>, List<BrEnlargeReduceValidationElement>>
    {
        public BrLayoutAndEnlargeReduceValidation() : base()
        {
        }

        #region Validation<TItems1, TItems2> overrideds

        protected override string Name => "LayoutAndEnlargeReduceValidation";
        protected override string Items1Name => "Layout";
        protected override string Items2Name => "EnlargeReduce";

        #endregion
    }
}
