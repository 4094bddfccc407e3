using VideoOS.AccessControl;

namespace VideoOS.Management.Server.ConfigurationApi.AccessControl
{
    /// <summary>
    /// Reads DRARIVEL server groups by id or by parent group.
    /// </summary>
    internal interface IMIPServerGroupProxy
    {
        DRARIVELServerGroup[] QueryServerGroupsByParentGroupId(
            IGeminiRequestContext requestContext,
            string parentGroupId);

        DRARIVELServerGroup QueryServerGroupById(
            IGeminiRequestContext requestContext,
            string serverGroupId);
    }
}
