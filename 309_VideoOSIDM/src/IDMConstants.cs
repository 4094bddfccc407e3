/*
 * Holds the DOWNLOADPATH key string in a shared, reassignable static field.
 */
namespace VideoOS.IDM
{
    /// <summary>
    /// IDM Constants
    /// </summary>
    public static class IDMConstants
    {
        public static string DownloadPath = "DOWNLOADPATH";
    }
}
