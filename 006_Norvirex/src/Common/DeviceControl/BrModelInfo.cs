/*
 * Holds the model details decoded from a BRMODELINFO reply: engine type, whether color supplies
 * are shown, color count and supply display order. Fields missing from the reply keep their
 * defaults: an empty string, false, one color and an empty order.
 */
using System.Linq;

namespace Norvirex.Common.DeviceControl
{
    public class BrModelInfo
    {
        /// <summary>
        /// エンジン概形
        /// </summary>
        public string EngineType { get; internal set; } = string.Empty;

        /// <summary>
        /// カラー消耗品の表示
        /// </summary>
        public bool IsSupplyDisplayed { get; internal set; }

        /// <summary>
        /// カラーの数
        /// </summary>
        public int NumberOfColors { get; internal set; } = 1;

        /// <summary>
        /// 色の表示順の昇順
        /// </summary>
        public string[] SupplyOrder { get; internal set; } = new string[] { };

        public override string ToString()
        {
            // SupplyOrder is joined with commas, so an order of A, B prints as "A,B".
            return string.Format("BrModelInfo: EngineType={0}, IsSupplyDisplayed={1}, NumberOfColors={2}, SupplyOrder={3}", EngineType, IsSupplyDisplayed, NumberOfColors, string.Join(",", SupplyOrder));
        }
    }
}
