/*
 * Four change kinds, one per IGroupConfigurationHelper recording method, used by GetChangesOfType.
 */
namespace VideoOS.Common.Integration.Rule
{
    public enum GroupChangeType
    {
        GroupAdd,
        GroupDelete,
        GroupMemberAdd,
        GroupMemberDelete
    }
}
