/*
 * Adapter contract that fills a SecurityDataset over a settable SqlConnection and writes changes
 * back inside a SqlTransaction supplied by the caller.
 */
using System.Data.SqlClient;
using VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters;
using VideoOS.Shared.Security.DataSet;

namespace VideoOS.Shared.Security.DataSet.SecurityDatasetTableAdapters
{
	internal interface ITableAdapterSecurity
	{
		SqlConnection SqlConnection
		{
			get;
			set;
		}
		void Fill(SecurityDataset ds);
		void Update(SecurityDataset ds, SqlTransaction transaction);
	}
}
