/*
 * Validation rule pairing Layout with LayoutOrientation. It only supplies the rule name and its
 * two item names to the Validation base, with both item sets held as enum lists.
 */
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    /// <summary>
    /// BrLayoutAndLayoutOrientationValidation
    /// </summary>
    public class BrLayoutAndLayoutOrientationValidation : Validation<List<BrLayout>, List<BrLayoutOrientation>>
    {
        public BrLayoutAndLayoutOrientationValidation() : base()
        {
        }

        #region Validation<TItems1, TItems2> overrideds

        protected override string Name => "LayoutAndLayoutOrientationValidation";
        protected override string Items1Name => "Layout";
        protected override string Items2Name => "LayoutOrientation";

        #endregion
    }
}
