namespace VideoOS.Management.Common
{
    /// <summary>
    /// Identity of entities, which are singletons.
    /// </summary>
    public static class SystemIds
    {
        // The fixed id for ManagementServerApplicationInterface
        public const string ManagementServerFixedId = "909749AE-88C4-4780-A381-383D691E98FA";
    }
}
