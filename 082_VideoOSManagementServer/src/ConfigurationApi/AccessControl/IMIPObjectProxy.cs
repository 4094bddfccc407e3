using VideoOS.AccessControl;

namespace VideoOS.Management.Server.ConfigurationApi.AccessControl
{
    /// <summary>
    /// Reads DRARIVEL objects by id, by server group, or by kind.
    /// </summary>
    internal interface IMIPObjectProxy
    {
        DRARIVELObject QueryDRARIVELObject(
            IGeminiRequestContext requestContext,
            string drarivelObjectId);

        DRARIVELObject[] QueryDRARIVELObjects(
            IGeminiRequestContext requestContext,
            string serverGroupId);

        /// <summary>
        /// subKind narrows the objects that match kindId.
        /// </summary>
        DRARIVELObject[] QueryDRARIVELObjectsByKind(
            IGeminiRequestContext requestContext,
            string kindId,
            string subKind);
    }
}
