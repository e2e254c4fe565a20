/*
 * Country specifications with implicit values, from USCanada at 0 through Others at 7.
 */
namespace Norvirex.Common.Device
{
    /// <summary>
    /// 機器の適用国スペック
    /// </summary>
    public enum BrCountrySpec
    {
        USCanada,
        China,
        Japan,
        Asia,
        EastAsia,
        Europe,
        Oceania,
        Others
    }
}
