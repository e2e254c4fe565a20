/*
 * Acknowledgement URL capability named JobFinAckUrl; all of its parsing is inherited.
 */
namespace Norvirex.DataControl
{
    public class BrJobFinAckUrlCapability : BrAckUrlCapabilityElement
    {
        public BrJobFinAckUrlCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        protected override string Name => "JobFinAckUrl";

        #endregion
    }
}
