/*
 * Combines three sibling capabilities into one. Get parses Ratio, FitToPage and PaperSizeScale in
 * that order against the same parser and keeps all three in Items as IPaperSizeScale. It builds
 * DefaultValue from their defaults with Ratio as the selected mode, and the typed accessors pick
 * each sub-capability back out of Items by its type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Norvirex.DataControl
{
    /// <summary>
    /// 拡大率設定に関するCapability:ENG1.0（※ 拡大印刷はFitToPage, Ratio, PaperSizeScaleのいずれか一つのみ設定可能となる。）
    /// </summary>
    public class BrEnlargeReduceCapability : BrCapabilityElement<List<IPaperSizeScale>, BrEnlargeReduce>
    {
        public BrEnlargeReduceCapability() : base()
        {
        }

        #region BrCapabilityElement<BrEnlargeReduce, BrEnlargeReduce>
        protected override string Name => "EnlargeReduce";

        /// <summary>
        /// Items is null until Get succeeds, so these accessors throw before then; afterwards each
        /// returns the first item of its type.
        /// </summary>
        public BrRatioCapability RatioCapability => (BrRatioCapability)Items.Where(e => e is BrRatioCapability).FirstOrDefault();
        public BrFitToPageCapability FitToPageCapability => (BrFitToPageCapability)Items.Where(e => e is BrFitToPageCapability).FirstOrDefault();
        public BrPaperSizeScaleCapability PaperSizeScaleCapability => (BrPaperSizeScaleCapability)Items.Where(e => e is BrPaperSizeScaleCapability).FirstOrDefault();

        public override void Get(RemoteCopyCapabilityParseManager parseManager)
        {
            try
            {
                var subRatioCapability = new BrRatioCapability();
                subRatioCapability.Get(parseManager);

                var subFitToPageCapability = new BrFitToPageCapability();
                subFitToPageCapability.Get(parseManager);

                var subPaperSizeScaleCapability = new BrPaperSizeScaleCapability();
                subPaperSizeScaleCapability.Get(parseManager);

                // The mode is fixed to Ratio whatever the sub-defaults are. A failure in any
                // sub-capability skips this step and is rethrown naming EnlargeReduce, not the
                // sub-element.
                DefaultValue = new BrEnlargeReduce(BrEnlargeReduceType.Ratio, subRatioCapability.DefaultValue, subFitToPageCapability.DefaultValue, subPaperSizeScaleCapability.DefaultValue);
                Items = new List<IPaperSizeScale>()
                {
                    subRatioCapability,
                    subFitToPageCapability,
                    subPaperSizeScaleCapability,
                };
            }
            catch
            {
                throw new ArgumentException($"Unsupported format. ({Name})");
            }
        }
        #endregion
    }
}
