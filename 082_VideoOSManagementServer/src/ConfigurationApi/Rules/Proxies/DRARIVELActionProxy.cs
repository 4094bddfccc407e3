using VideoOS.Management.Server.BusinessObjects.Filtering;

namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    /// <summary>
    /// A proxy to DRARIVELActions
    /// </summary>
    internal class DRARIVELActionProxy : IMIPActionProxy
    {
        /// <summary>
        /// Queries the DRARIVEL Actions.
        /// </summary>
        /// <returns>The DRARIVEL Actions</returns>
        public DRARIVELAction[] QueryDRARIVELActions(IGeminiRequestContext requestContext)
        {
            // Returns the business layer array as is, without copying or filtering.
            return DRARIVELAction.QueryDRARIVELActions(requestContext);
        }

        /// <summary>
        /// Queries the DRARIVEL Action.
        /// </summary>
        public DRARIVELAction QueryDRARIVELAction(IGeminiRequestContext requestContext, string drarivelActionId)
        {
            // Looks up one action by its string id. Handling of an unknown id is left to the
            // business layer.
            return DRARIVELAction.QueryDRARIVELAction(requestContext, drarivelActionId);
        }
    }
}
