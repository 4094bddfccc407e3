/*
 * Holds one shared limit for plate lists, MaxLicensePlateSize, set to 20.
 */
namespace VideoOS.LPR.Plugin.Admin.MatchLists
{
    public static class PlateListConstants
    {
        public const int MaxLicensePlateSize = 20;
    }
}
