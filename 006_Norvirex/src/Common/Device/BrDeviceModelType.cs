/*
 * Model kinds with implicit values, from BHmini9 at 0 to GeneralBrDevice at 33. The blank-line
 * groups do not affect numbering, so inserting a member anywhere shifts the value of every member
 * after it.
 */
namespace Norvirex.Common.Device {
    /// <summary>
    /// モデルの種別
    /// </summary>
    public enum BrDeviceModelType {
        BHmini9,
        BHM9,
        BHL9,
        BHmini9e,
        BHmini9e2,
        BH9e3,
        BHM11,
        BHL11,
        BHmini11,
        BHmini11dash,
        BHS13,
        BHmini15,
        BHmini15dash,
        BHmini15SHY,
        BHmini17Low,
        BHmini17Step,
        BHmini17BIZ,
        BHmini17HT,
        BHmini17dash,
        BHB17,
        BHM17,
        BHM17dash,
        BHB17X,
        BHM17X,
        BHM17HT,

        ADS,
        BCFB,
        BLFB,
        DCLFB,
        ALLSF,

        Cobra,
        SuperLow4C,

        BHS15,

        GeneralBrDevice
    }
}
