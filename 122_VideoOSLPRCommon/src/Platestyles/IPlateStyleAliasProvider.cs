/*
 * Maps a plate style code to an alias or style string, and to an integer identifier.
 */
namespace VideoOS.LPR.Common.Platestyles
{
    public interface IPlateStyleAliasProvider
    {
        string GetAliasOrStyle(string plateStyleCode);
        int GetAliasIdentifier(string plateStyleCode);
    }
}
