/*
 * Sends a set of driver ids to the update_dbo_driver_numbers stored procedure and returns the
 * id-to-number pairs it yields. The call runs as a retryable connection call, and database errors
 * are mapped and then rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents
{
	internal sealed class DriverNumberComponent : VmoResourceComponent, IDriverNumberComponent
	{
		internal DriverNumberComponent()
		{
			// empty on purpose
		}

		public IDictionary<Guid, Int32> UpdateDriverNumbers(IDictionary<Guid, Int32> parameter)
		{
			try
			{
				return Connection.ExecuteRetryable(() =>
				{
					// Because this is created inside the lambda, each retried attempt starts from
					// an empty dictionary.
					var retrivedDriverNumbers = new Dictionary<Guid, Int32>();

					PrepareStoredProcedure("update_dbo_driver_numbers");
					// Only the dictionary's keys are sent, as strings, and its values are not
					// used.
					BindIdTable("@id_drivers", parameter.Keys.Select(x => x.ToString()));

					var idDriverBinder = new DatabaseColumnBinder("IDDriver");
					var driverNumberBinder = new DatabaseColumnBinder("DriverNumber");
				    var reader = ExecuteReader();
				    while (reader.Read())
				    {
				        var idDriver = idDriverBinder.GetGuid2(reader);
				        var driverNumber = driverNumberBinder.GetInt32(reader);

				        // Add throws if the procedure returns the same IDDriver twice.
				        retrivedDriverNumbers.Add(idDriver, driverNumber);	
				    }

				    return retrivedDriverNumbers;
				});
			}
			catch (DatabaseException exception)
			{
				MapException(exception);
				throw;
			}
		}
	}
}
