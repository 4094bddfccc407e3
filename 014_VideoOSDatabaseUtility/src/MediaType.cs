/*
 * Selects whether a timeline query covers video (0) or audio (1).
 */
namespace VideoOS.DatabaseUtility
{
    public enum MediaType
    {
        Audio = 1,
        Video = 0
    }
}
