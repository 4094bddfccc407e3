/*
 * Holds the raw settings a caller passes in for an update run. The shared settings go to the base
 * class, and the three service connection strings stay here until AppConfigHelper picks the ones
 * one service needs.
 */
namespace VideoOS.SqlUpdate.Core.Configuration
{
    public class AppConfigArgs : AppConfigBase
    {
        public string MsConnectionString { get; }
        public string IdpConnectionString { get; }
        public string IncidentManagerConnectionString { get; }

        public AppConfigArgs(
            SqlUpdateAction sqlUpdateAction,
            bool scriptsUsePlaceholders = true,
            string msConnectionString = null,
            string idpConnectionString = null,
            string incidentManagerConnectionString = null,
            string dbSchema = null,
            string product = null,
            string accountName = null,
            string password = null)
            : base(sqlUpdateAction, scriptsUsePlaceholders, product, accountName, password, dbSchema)
        {
            // Connection strings are stored exactly as given, so any of them may be null.
            MsConnectionString = msConnectionString;
            IdpConnectionString = idpConnectionString;
            IncidentManagerConnectionString = incidentManagerConnectionString;
        }
    }
}
