using System.Data.SqlClient;
using System.Runtime.Versioning;

namespace VideoOS.Common.Integration.Security.SecurityDatasetTableAdapters
{
    /// <summary>
    /// Represents the connection and commands used to retrieve and save data.
    /// </summary>
    internal interface ITableAdapterSecurity
    {

        global::System.Data.SqlClient.SqlConnection SqlConnection
        {
            get;
            set;
        }

        void Fill(SecurityDataset ds);

        void Update(SecurityDataset ds, System.Data.SqlClient.SqlTransaction transaction);
    }
}
