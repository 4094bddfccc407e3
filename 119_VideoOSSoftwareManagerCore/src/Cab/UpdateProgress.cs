/*
 * A progress callback that reports a file count against a maximum.
 */
namespace VideoOS.SoftwareManager.Core.Cab
{
    public delegate void UpdateProgress(int fileCount, int maximum);
}
