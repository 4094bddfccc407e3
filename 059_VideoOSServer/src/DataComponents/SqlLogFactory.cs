/*
 * Builds the SQL log processor, tagged with the home site's ID and name. The parameterless
 * overload takes its dependencies from Server.Instance. The static overload opens a site
 * configuration component, reads the home site, and builds a SqlLogProcessor on management-server
 * connection storage. The component is disposed once the processor is constructed.
 */
using VideoOS.Common.Integration;
using VideoOS.Common.ServerLog;
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents
{
    internal sealed class SqlLogFactory : ISqlLogFactory
    {
        public ISqlLogProcessor CreateSqlLogProcessor()
        {
            return CreateSqlLogProcessor(Server.Instance.DataComponentFactory, Server.Instance.SqlConnectionManager, Server.Instance.AuditAndSystemLogger);
        }

        internal static ISqlLogProcessor CreateSqlLogProcessor(IDataComponentFactory dataComponentFactory, ISqlConnectionManager sqlConnectionManager, ILocalizedLogger auditAndSystemLogger)
        {
            using (ISiteConfigDataComponent comp = dataComponentFactory.CreateSiteConfigDataComponent())
            {
                Site homeSite = comp.QueryHomeSite();
                return new SqlLogProcessor(new SqlConnectionSecureStorage(SqlConnectionServerType.ManagementServer), homeSite.Id, homeSite.Name, false);
            }
        }
    }
}
