/*
 * Sends the "@PJL INFO BRMODELINFO" query and maps the parsed reply onto a BrModelInfo.
 * InfoPJLBase builds the command bytes, parses the reply and checks the echoed command, so only
 * CreateValueObject is specific to this query.
 */
using System.Collections.Generic;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// BRMODELINFOコマンドクラス
    /// </summary>
    public class BrModelInfoPJL : InfoPJLBase<BrModelInfo>
    {
        public BrModelInfoPJL() : base("@PJL INFO BRMODELINFO")
        {
        }

        /// <summary>
        /// Feature names match exactly and are case-sensitive. Unknown names and array features are
        /// ignored, and a repeated name overwrites the earlier value.
        /// </summary>
        protected override BrModelInfo CreateValueObject(List<BrPJLFeature> features)
        {
            var info = new BrModelInfo();
            foreach (var feature in features)
            {
                if (feature.Feature == "ENGINETYPE" && feature is BrPJLSingleValueFeature)
                {
                    info.EngineType = (feature as BrPJLSingleValueFeature).Value;
                }
                else if (feature.Feature == "DISPCOLOR" && feature is BrPJLSingleValueFeature)
                {
                    // Text that is not a boolean becomes false through the TryParse default.
                    info.IsSupplyDisplayed = TryParse.AsBool((feature as BrPJLSingleValueFeature).Value);
                }
                else if (feature.Feature == "NUMCOLOR" && feature is BrPJLSingleValueFeature)
                {
                    // Text that is not an integer becomes 0 through the TryParse default,
                    // replacing the initial value of 1.
                    info.NumberOfColors = TryParse.AsInt((feature as BrPJLSingleValueFeature).Value);
                }
                else if (feature.Feature == "COLORTURN" && feature is BrPJLSingleValueFeature)
                {
                    // Splits on single spaces, so "A B C" gives three entries, and a double space
                    // would leave an empty entry.
                    info.SupplyOrder = (feature as BrPJLSingleValueFeature).Value.Split(' ');
                }
            }
            return info;
        }
    }
}
