/*
 * Shared device communication types: a callback that reports progress as a percentage, and enums
 * for manufacturers and device models, each with zero meaning unknown.
 */
namespace ValvaNia
{
    public delegate void delUpdateProgress(int nProgr_Pc);

    public enum EManufacturerType
    {
        MAN_UNKNOWN = 0,
        MAN_QUALAREL,
        MAN_CHEMETRICS,
        MAN_YSI
    }

    public enum EDeviceType
    {
        DEV_UNKNOWN = 0,
        DEV_PHOTOFLEX,
        DEV_PHOTOFLEX_TURB,
        DEV_TURB_430_IR,
        DEV_TURB_430_T,
        DEV_PHOTOLAB,
        DEV_TURB_750_IR,
        DEV_TURB_750_T
    }

}
