/*
 * Acknowledgement URL capability named PagePrintAckUrl; all of its parsing is inherited unchanged.
 */
namespace Norvirex.DataControl
{

    public class BrPagePrintAckUrlCapability : BrAckUrlCapabilityElement
    {
        public BrPagePrintAckUrlCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        protected override string Name => "PagePrintAckUrl";

        #endregion
    }
}
