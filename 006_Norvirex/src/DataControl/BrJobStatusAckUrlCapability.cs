/*
 * Acknowledgement URL capability named JobStatusAckUrl; all of its parsing is inherited unchanged.
 */
namespace Norvirex.DataControl
{
    public class BrJobStatusAckUrlCapability : BrAckUrlCapabilityElement
    {
        public BrJobStatusAckUrlCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        protected override string Name => "JobStatusAckUrl";

        #endregion
    }
}
