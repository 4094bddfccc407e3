using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents.ConfigurationObjects
{
    /// <summary>
    /// Reads the home site, the site this management server is, as the management server's web
    /// application reads it: it must exist and be the only one.
    /// </summary>
    internal sealed class SiteComponent : VmoResourceComponent, ISiteConfigDataComponent
    {
        public Site QueryHomeSite()
        {
            return Connection.ExecuteRetryable(() =>
            {
                PrepareStoredProcedure("admin_query_home_site");
                DatabaseDataReader reader = ExecuteReader();
                if (!reader.Read())
                {
                    throw new DatabaseConfigMissingRowException();
                }
                var site = new Site { Id = SiteColumns.IDSite.GetStringAsGuid(reader), Name = SiteColumns.Name.GetString(reader) };
                if (reader.NextResult())
                {
                    throw new DatabaseConfigExtraRowsException();
                }
                return site;
            });
        }

        private static class SiteColumns
        {
            public static readonly DatabaseColumnBinder IDSite = new DatabaseColumnBinder("IDSite");
            public static readonly DatabaseColumnBinder Name = new DatabaseColumnBinder("Name");
        }
    }
}
