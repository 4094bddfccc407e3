/*
 * Names the configuration step in progress: none, saving, loading or reloading.
 */
namespace VideoOS.EventServer.Common.Domain.Config
{
    public enum ConfigAction
    {
        None,
        Saving,
        Loading,
        Reloading
    }
}
