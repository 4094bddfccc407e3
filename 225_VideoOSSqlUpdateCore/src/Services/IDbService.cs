/*
 * Exposes a check for whether to run and an Execute returning a bool.
 */
namespace VideoOS.SqlUpdate.Core.Services
{
    public interface IDbService
    {
        bool Execute();
        bool ShouldExecute();
    }
}
