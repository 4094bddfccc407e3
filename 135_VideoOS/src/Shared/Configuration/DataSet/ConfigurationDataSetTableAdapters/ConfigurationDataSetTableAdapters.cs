/*
 * Table adapter contracts that fill a ConfigurationDataSet over a settable SqlConnection and write
 * changes back inside a SqlTransaction supplied by the caller; the recorder variant also fills
 * only the rows for one recorder id.
 */
using System.Data.SqlClient;
using VideoOS.Shared.Configuration.DataSet;

namespace VideoOS.Shared.Configuration.DataSet.ConfigurationDataSetTableAdapters
{
	internal interface ITableAdapter
	{
		SqlConnection SqlConnection
		{
			get;
			set;
		}
		void Fill(ConfigurationDataSet ds);
		void Update(ConfigurationDataSet ds, SqlTransaction transaction);
	}

	internal interface ITableAdapterRecorder : ITableAdapter
	{
		void FillByRecorder(ConfigurationDataSet ds, string idRecorder);
	}
}
