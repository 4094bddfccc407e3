/*
 * Registry path and value name under which the database script version is kept.
 */
namespace VideoOS.SqlUpdate.Core.Statics
{
    public static class VmsRegistryKeys
    {
        public const string VmsDbVersionPath = @"SOFTWARE\\VideoOS\\Server";
        public const string VmsDbVersionValue = "DatabaseScriptVersion";
    }
}
