/*
 * Sends "@PJL INFO DXCONFIG" and copies the DXTYPE single value into a DuplexConfigInfo, ignoring
 * every other feature.
 */
using System;
using System.Collections.Generic;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// DXCONFIGコマンドのクラス
    /// ドキュメントプロセッサの構成が取得できる
    /// </summary>
    public class DuplexConfigPJL : InfoPJLBase<DuplexConfigInfo>
    {

        public DuplexConfigPJL() : base("@PJL INFO DXCONFIG")
        {
        }

        protected override DuplexConfigInfo CreateValueObject(List<BrPJLFeature> features)
        {
            var info = new DuplexConfigInfo();
            foreach (var feature in features)
            {
                // With several DXTYPE lines, the last one wins. Quotes have already been removed
                // by the parser.
                if (feature.Feature == "DXTYPE" && feature is BrPJLSingleValueFeature)
                {
                    info.Type = (feature as BrPJLSingleValueFeature).Value;
                }
            }

            return info;
        }
    }
}
