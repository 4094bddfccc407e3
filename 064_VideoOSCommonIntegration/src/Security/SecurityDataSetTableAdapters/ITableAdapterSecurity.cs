using System.Data.SqlClient;

namespace VideoOS.Common.Integration.Security.SecurityDataSetTableAdapters
{
	/// <summary>
	/// This interface is used to replace "generic" containers such as DbDataAdapter to operate on security
	/// information fed through the SecurityDataSet type.
	/// </summary>
	public interface ITableAdapterSecurity
	{
		/// <summary>
		/// Transaction for table adapter operations.
		/// </summary>
		SqlTransaction SqlTransaction { get; set; }

		/// <summary>
		/// The connection that the adapter uses to connect to and interact with the SqlServer.
		/// </summary>
		SqlConnection SqlConnection { get; set; }

		/// <summary>
		/// Gets data and put them in ds parameter.
		/// </summary>
		/// <param name="ds">Data result storage object.</param>
		void Fill(global::VideoOS.Common.Integration.Security.SecurityDataSet ds);

		/// <summary>
		/// Updates changes in ds parameter by using transaction object.
		/// </summary>
		/// <param name="ds">Object with data to update on server.</param>
		/// <param name="transaction">Transacation to be used during updataing.</param>
		void Update(global::VideoOS.Common.Integration.Security.SecurityDataSet ds, SqlTransaction transaction);
	}
}
