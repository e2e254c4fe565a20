/*
 * Validation rule pairing Layout with NumCopies. Unlike the other pairings, its second item set is
 * one integer BrValueRange, not a list.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    public class BrLayoutAndNumCopiesValidation : Validation<List<BrLayout>, BrValueRange>
    {
        public BrLayoutAndNumCopiesValidation() : base()
        {
        }

        #region Validation<TItems1, TItems2> overrideds

        protected override string Name => "LayoutAndNumCopiesValidation";
        protected override string Items1Name => "Layout";
        protected override string Items2Name => "NumCopies";

        #endregion
    }
}
