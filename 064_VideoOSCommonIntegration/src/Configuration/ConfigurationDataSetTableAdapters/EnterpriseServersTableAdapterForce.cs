/*
 * Table adapter for enterprise servers whose Update never writes rows: any call, with any array,
 * throws NotSupportedException naming the runtime type, so changes in that table surface as an
 * error.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Common.Integration.Configuration.ConfigurationDataSetTableAdapters
{
	public class EnterpriseServersTableAdapterForce : EnterpriseServersTableAdapter
	{
		public override int Update(DataRow[] dataRows)
		{
			string s = string.Format(CultureInfo.InvariantCulture, "The table adapter '{0}' does not support forcing updates - but the corresponding table contains changes.", new object[]
			{
				GetType().Name
			});
			throw new NotSupportedException(s);
		}
	}
}
