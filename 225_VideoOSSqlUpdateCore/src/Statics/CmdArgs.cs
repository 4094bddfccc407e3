/*
 * Holds every command-line argument name the program accepts. AppConfigProvider gathers these
 * constants by reflection to validate arguments. Arguments that take a value are written as
 * name:value, such as -path:dir or -v:debug. The delete and externally-managed switches are
 * compared to whole arguments, so they must be written bare. Help is shown for either -? or -help.
 */
namespace VideoOS.SqlUpdate.Core.Statics
{
    public static class CmdArgs
    {
        public const string VmsConnectionString = "-vms-cs";
        public const string DeleteVmsDb = "-del-vms-db";
        public const string Product = "-product";
        public const string MasterKey = "-master-key";
        public const string MasterKeyEncrypted = "-master-key-encrypted";
        public const string IdpConnectionString = "-idp-cs";
        public const string DeleteIdpDb = "-del-idp-db";
        public const string IncidentManagerConnectionString = "-im-cs";
        public const string DeleteIncidentManagerDb = "-del-im-db";
        public const string EventServerConnectionString = "-event-cs";
        public const string LogServerConnectionString = "-log-cs";
        public const string DeleteLogServerDb = "-del-log-db";
        public const string IsExternallyManagedDb = "-is-externally-managed-db";
        public const string ScriptsPath = "-path";
        public const string Help = "-?";
        public const string HelpAlternate = "-help";
        public const string LogLevel = "-v";
    }
}
