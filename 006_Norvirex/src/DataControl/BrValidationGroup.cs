/*
 * Holds the four validation rules of the copy capability and parses them in one pass. Get creates
 * each rule and calls its Get with the shared parser, in the order paper size, enlarge/reduce,
 * number of copies, then layout orientation. A rule whose Get throws stops the sequence, leaving
 * that rule assigned and the later rules at their previous values.
 */
namespace Norvirex.DataControl
{
    /// <summary>
    /// ValidationのCapability群
    /// </summary>
    public class BrValidationGroup
    {
        #region Public
        /// <summary>
        /// LayoutAndPaperSizeValidation.H10.0
        /// </summary>
        public BrLayoutAndPaperSizeValidation LayoutAndPaperSizeValidation { get; set; }

        /// <summary>
        /// LayoutAndEnlargeReduceValidation.H10.0
        /// </summary>
        public BrLayoutAndEnlargeReduceValidation LayoutAndEnlargeReduceValidation { get; set; }

        /// <summary>
        /// LayoutAndNumCopiesValidation.H10.0
        /// </summary>
        public BrLayoutAndNumCopiesValidation LayoutAndNumCopiesValidation { get; set; }

        /// <summary>
        /// LayoutAndLayoutOrientationValidation.H10.0
        /// </summary>
        public BrLayoutAndLayoutOrientationValidation LayoutAndLayoutOrientationValidation { get; set; }
        #endregion

        /// <summary>
        /// Get
        /// </summary>
        /// <param name="parseManager"></param>
        public void Get(RemoteCopyCapabilityParseManager parseManager)
        {
            // Every call replaces each property with a fresh instance, so calling Get again
            // discards earlier results.
            LayoutAndPaperSizeValidation = new BrLayoutAndPaperSizeValidation();
            LayoutAndPaperSizeValidation.Get(parseManager);

            LayoutAndEnlargeReduceValidation = new BrLayoutAndEnlargeReduceValidation();
            LayoutAndEnlargeReduceValidation.Get(parseManager);

            LayoutAndNumCopiesValidation = new BrLayoutAndNumCopiesValidation();
            LayoutAndNumCopiesValidation.Get(parseManager);

            LayoutAndLayoutOrientationValidation = new BrLayoutAndLayoutOrientationValidation();
            LayoutAndLayoutOrientationValidation.Get(parseManager);
        }
    }
}
