/*
 * Two-state value, with On as 0 and Off as 1 by default enum numbering.
 */
namespace VideoOS.Management.Server.ConfigurationApi.Rules.Backend.Definitions
{
    public enum OnOffValue
    {
        On,
        Off
    }
}
