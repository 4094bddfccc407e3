/*
 * The three kinds of update action that can be requested.
 */
namespace VideoOS.SqlUpdate.Core.Configuration
{
    public enum SqlUpdateAction
    {
        CreateOrUpgrade,
        ReCreate,
        CreateOrUpdateDatabaseObjectsOnly,
    }
}
