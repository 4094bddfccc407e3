/*
 * Holds one constant string, Filters, for use as a parameter key.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Validation
{
    static public class ServiceParameters
    {
        public const string Filters = "__Filters";
    }
}
