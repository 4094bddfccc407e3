namespace VideoOS.Management.Server.ConfigurationApi.Rules.Proxies
{
    interface IMIPActionProxy
    {
        /// <summary>
        /// QueryDRARIVELActions returns all DRARIVEL actions, and QueryDRARIVELAction returns one by id.
        /// </summary>
        DRARIVELAction[] QueryDRARIVELActions(IGeminiRequestContext requestContext);
        DRARIVELAction QueryDRARIVELAction(IGeminiRequestContext requestContext, string drarivelActionId);
    }
}
