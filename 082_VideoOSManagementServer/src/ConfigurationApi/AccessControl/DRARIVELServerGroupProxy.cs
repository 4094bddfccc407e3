namespace VideoOS.Management.Server.ConfigurationApi.AccessControl
{
    /// <summary>
    /// Instance wrapper over the static DRARIVELServerGroup queries; child lookups are fixed to the
    /// DRARIVELObjectGroup structure type.
    /// </summary>
    internal class DRARIVELServerGroupProxy : IMIPServerGroupProxy
    {
        public DRARIVELServerGroup[] QueryServerGroupsByParentGroupId(IGeminiRequestContext requestContext, string parentGroupId)
        {
            return DRARIVELServerGroup.QueryServerGroupsByParentGroupId(requestContext, ServerGroup.EnumStructureType.DRARIVELObjectGroup, parentGroupId);
        }

        public DRARIVELServerGroup QueryServerGroupById(IGeminiRequestContext requestContext, string serverGroupId)
        {
            return DRARIVELServerGroup.QueryServerGroupById(requestContext, serverGroupId);
        }
    }
}
