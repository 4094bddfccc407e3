namespace VideoOS.Management.Server.ConfigurationApi.AccessControl
{
    /// <summary>
    /// Thin instance wrapper over the static DRARIVELObject queries so the service can be tested with a
    /// substitute.
    /// </summary>
    internal class DRARIVELObjectProxy : IMIPObjectProxy
    {
        public DRARIVELObject QueryDRARIVELObject(IGeminiRequestContext requestContext, string drarivelObjectId)
        {
            return DRARIVELObject.QueryDRARIVELObject(requestContext, drarivelObjectId);
        }

        public DRARIVELObject[] QueryDRARIVELObjects(IGeminiRequestContext requestContext, string serverGroupId)
        {
            // Always passes false as the third argument.
            return DRARIVELObject.QueryDRARIVELObjects(requestContext, serverGroupId, false);
        }

        public DRARIVELObject[] QueryDRARIVELObjectsByKind(IGeminiRequestContext requestContext, string kindId, string subKind)
        {
            return DRARIVELObject.QueryDRARIVELObjectsByKind(requestContext, kindId, subKind);
        }
    }
}
