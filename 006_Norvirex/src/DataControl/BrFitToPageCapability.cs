/*
 * FitToPage capability, one of the three items EnlargeReduce combines. Its default is read from
 * the xs:element, while the allowed values are always true and false rather than taken from the
 * schema.
 */
using System;
using System.Collections.Generic;

namespace Norvirex.DataControl
{
    /// <summary>
    /// FitToPage情報を公開するCapability
    /// </summary>
    public class BrFitToPageCapability : BrCapabilityElement<List<bool>, bool>, IPaperSizeScale
    {
        public BrFitToPageCapability() : base()
        {
        }

        #region BrCapabilityElement<TItems, TVal>
        protected override string Name => "FitToPage";

        public override void Get(RemoteCopyCapabilityParseManager parseManager)
        {
            try
            {
                var defaultValue = parseManager.SelectSingleNode($"//xs:element[@name='{Name}']")?.Attributes.GetNamedItem("default")?.Value;
                // bool.Parse accepts only true or false text, in any letter case, and throws on
                // null.
                DefaultValue = bool.Parse(defaultValue);
                Items = new List<bool>() { true, false };
            }
            catch
            {
                throw new ArgumentException($"Unsupported format. ({Name})");
            }
        }
        #endregion
    }
}
