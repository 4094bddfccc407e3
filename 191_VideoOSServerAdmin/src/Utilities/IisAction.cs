/*
 * Names the start, stop or restart action passed to IIisInternal.Control.
 */
namespace VideoOS.Server.Admin.Utilities
{
    public enum IisAction
    {
        Start,
        Stop,
        Restart,
    }
}
