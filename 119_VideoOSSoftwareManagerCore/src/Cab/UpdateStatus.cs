/*
 * A callback that receives a single status message string.
 */
namespace VideoOS.SoftwareManager.Core.Cab
{
    public delegate void UpdateStatus(string message);
}
