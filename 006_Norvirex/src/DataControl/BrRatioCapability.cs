/*
 * Ratio capability, one of EnlargeReduce's three items: the base reads an integer default and a
 * min/max range for Ratio.
 */
namespace Norvirex.DataControl
{
    /// <summary>
    /// 拡大縮小率を公開するCapability
    /// </summary>
    public class BrRatioCapability : BrCapabilityElement<BrValueRange, int>, IPaperSizeScale
    {
        public BrRatioCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        protected override string Name => "Ratio";

        #endregion
    }
}
