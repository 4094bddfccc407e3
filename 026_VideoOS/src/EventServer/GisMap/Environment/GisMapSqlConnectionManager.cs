/*
 * Supplies map code with SQL connections from the event server's DBConnectionManager, and is
 * installed once as the shared SqlConnectionManager instance.
 */
namespace VideoOS.EventServer.GisMap.Environment
{
    using System.Data.SqlClient;

    using VideoOS.EventServer.GisMap.Interface;
    using VideoOS.EventServer.Utils;

    public class GisMapSqlConnectionManager : SqlConnectionManager
    {
        public GisMapSqlConnectionManager()
        { 
        }

        public static void Initialize()
        {
            if (SqlConnectionManager.Instance == null)
                SqlConnectionManager.Instance = new GisMapSqlConnectionManager();
        }

        /// <summary>
        /// Each read of the property calls GetConnection again rather than caching a connection in
        /// this class.
        /// </summary>
        public override SqlConnection SqlConnection
        {
            get
            {
                return DBConnectionManager.GetConnection();
            }
        }
    }
}
