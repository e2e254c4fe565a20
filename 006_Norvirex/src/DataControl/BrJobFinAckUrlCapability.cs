namespace Norvirex.DataControl
{
    public class BrJobFinAckUrlCapability : BrAckUrlCapabilityElement
    {
        public BrJobFinAckUrlCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>

        /// <summary>
        /// The name is the same as the job-status capability's, so this reads the JobStatusAckUrl
        /// element.
        /// </summary>
        protected override string Name => "JobStatusAckUrl";

        #endregion
    }
}
