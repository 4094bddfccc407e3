/*
 * Property-name strings; PropertyName holds "Property", not its own field name.
 */
namespace VideoOS.Management.Common
{
    public static class BasicOwnerInfoPropertyName
    {
        public const string PropertyName = "Property";
        public const string Order = "Order";
    }
}
