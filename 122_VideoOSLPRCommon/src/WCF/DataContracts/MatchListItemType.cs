/*
 * Numbered match list item kinds; unlike neighbouring enums, no data contract attributes.
 */
namespace VideoOS.LPR.Common.WCF.DataContracts
{
    public enum MatchListItemType
    {
        LicensePlate = 0,
        Alias = 1,
        Make = 2,
        Model = 3,
        Type = 4,
        Color = 5,
        Side = 6,
    }
}
