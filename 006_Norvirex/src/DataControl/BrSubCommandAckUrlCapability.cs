/*
 * Acknowledgement URL capability named SubCommandAckUrl; all of its parsing is inherited
 * unchanged.
 */
namespace Norvirex.DataControl
{

    public class BrSubCommandAckUrlCapability : BrAckUrlCapabilityElement
    {
        public BrSubCommandAckUrlCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        protected override string Name => "SubCommandAckUrl";

        #endregion
    }
}
