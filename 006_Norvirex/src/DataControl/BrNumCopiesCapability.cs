/*
 * Number-of-copies capability: because its item type is BrValueRange, the base reads NumCopies as
 * an integer default plus a min/max range.
 */
namespace Norvirex.DataControl
{
    public class BrNumCopiesCapability : BrCapabilityElement<BrValueRange, int>
    {
        public BrNumCopiesCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        protected override string Name => "NumCopies";

        #endregion
    }
}
