/*
 * Sends "@PJL INFO BRFIRMWARE" and maps its single-value lines into a FirmwareInfo. Array features
 * are ignored.
 */
using System.Collections.Generic;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// BRFIRMWAREコマンドクラス
    /// </summary>
    public class FirmwareInfoPJL : InfoPJLBase<FirmwareInfo>
    {
        public FirmwareInfoPJL() : base("@PJL INFO BRFIRMWARE")
        {
        }

        protected override FirmwareInfo CreateValueObject(List<BrPJLFeature> features)
        {
            var info = new FirmwareInfo();
            foreach (var feature in features)
            {
                if (feature is BrPJLSingleValueFeature)
                {
                    var single = feature as BrPJLSingleValueFeature;

                    // FIRMVER and FIRMID values are appended in reply order, so repeated lines
                    // keep every value, while MODEL and SPEC keep the last value seen. Names match
                    // case-sensitively, and others are ignored.
                    switch (feature.Feature)
                    {
                        case "FIRMVER": info.FirmVersion.Add(single.Value); break;
                        case "FIRMID": info.FirmID.Add(single.Value); break;
                        case "MODEL": info.Model = single.Value; break;
                        case "SPEC": info.Spec = single.Value; break;
                    }
                }
            }

            return info;
        }
    }
}
