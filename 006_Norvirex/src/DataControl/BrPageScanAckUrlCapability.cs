/*
 * Acknowledgement URL capability named PageScanAckUrl; all of its parsing is inherited unchanged.
 */
namespace Norvirex.DataControl
{
    public class BrPageScanAckUrlCapability : BrAckUrlCapabilityElement
    {
        public BrPageScanAckUrlCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        protected override string Name => "PageScanAckUrl";

        #endregion
    }
}
