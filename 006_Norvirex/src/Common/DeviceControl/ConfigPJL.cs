/*
 * Sends "@PJL INFO CONFIG" and keeps only the option names of the PAPERS and LANGUAGES array
 * features in a ConfigInfo. Option attributes are dropped.
 */
using System.Collections.Generic;
using System.Linq;

namespace Norvirex.Common.DeviceControl
{
    /// <summary>
    /// CONFIGコマンドクラス
    /// Configurationの構成とマシナリの情報が取得できる。
    /// </summary>
    public class ConfigPJL : InfoPJLBase<ConfigInfo>
    {
        public ConfigPJL() : base("@PJL INFO CONFIG")
        {
        }

        protected override ConfigInfo CreateValueObject(List<BrPJLFeature> features)
        {
            var info = new ConfigInfo();
            foreach (var feature in features)
            {
                // A PAPERS or LANGUAGES line in name=value form is a single-value feature and is
                // ignored. A repeated array replaces the earlier list.
                if (feature.Feature == "PAPERS" && feature is BrPJLArrayFeature)
                {
                    info.Papers = (feature as BrPJLArrayFeature).Options.Select(e => e.Name).ToList();
                }
                else if (feature.Feature == "LANGUAGES" && feature is BrPJLArrayFeature)
                {
                    info.Languages = (feature as BrPJLArrayFeature).Options.Select(e => e.Name).ToList();
                }
            }

            return info;
        }
    }
}
