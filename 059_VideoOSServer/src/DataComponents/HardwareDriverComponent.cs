/*
 * Reads the active DRARIVEL hardware drivers from the database into HardwareDriverInfo records.
 * QueryActiveDRARIVELDrivers runs query_active_drarivel_drivers inside a retryable connection
 * call. It binds each row through the private HardwareDriverColumns set of column binders.
 * Database exceptions go to MapException and are then rethrown.
 */
using System;
using System.Collections.Generic;

using VideoOS.Utilities.Database;

namespace VideoOS.Server.DataComponents
{
	/// <summary>
	/// Id is filled from the IDHardwareDriver column, and UseCount from DriverCount.
	/// </summary>
	internal sealed class HardwareDriverInfo
	{
		public Guid Id { get; set; }
		public string Name { get; set; }
		public Int32 Number { get; set; }
		public string GroupName { get; set; }
		public Int32 UseCount { get; set; }
		public string DriverVersion { get; set; }
	}

	/// <summary>
	/// Hardware driver database component.
	/// </summary>
	internal sealed class HardwareDriverComponent : VmoResourceComponent, IHardwareDriverComponent
	{
		#region Constructors

		/// <summary>
		/// Initializes a new instance of the HardwareDriverComponent class.
		/// </summary>
		public HardwareDriverComponent()
		{ }


		#endregion

		#region IHardwareDriverComponent Members

		/// <summary>
		/// Queries a list of all active DRARIVEL Drivers
		/// </summary>
		/// <returns>The active DRARIVEL drivers.</returns>
		/// <exception cref="DatabaseCommunicationException">
		/// Failed to communicate with database.
		/// </exception>
		public HardwareDriverInfo[] QueryActiveDRARIVELDrivers()
		{
			try
			{
				return Connection.ExecuteRetryable(() =>
				{
					// Because the list is built per attempt, a retry never appends to rows left
					// over from a failed attempt.
					var drivers = new List<HardwareDriverInfo>();

					PrepareStoredProcedure("query_active_drarivel_drivers");
					var reader = ExecuteReader();
                    while (reader.Read())
                    {
                        drivers.Add(HardwareDriverColumns.Bind(reader));
                    }

					// An empty result set gives an empty array, not null.
					return drivers.ToArray();
				});
			}
			catch (DatabaseException exception)
			{
				// MapException runs first, and if it returns, the original DatabaseException is
				// rethrown with its stack trace intact.
				MapException(exception);
				throw;
			}
		}
		#endregion

		/// <summary>
		/// Column bindings for result set from stored procedures related to hardware drivers.
		/// </summary>
		private static class HardwareDriverColumns
		{
			#region Binder instances

			/// <summary>
			/// These binders are static, created once for the type, and each is named after a
			/// result column.
			/// </summary>
			private static DatabaseColumnBinder Id = new DatabaseColumnBinder("IDHardwareDriver");
			private static DatabaseColumnBinder Name = new DatabaseColumnBinder("DriverName");
			private static DatabaseColumnBinder Number = new DatabaseColumnBinder("DriverNumber");
			private static DatabaseColumnBinder GroupName = new DatabaseColumnBinder("GroupName");
			private static DatabaseColumnBinder UseCount = new DatabaseColumnBinder("DriverCount");
			private static DatabaseColumnBinder DriverVersion = new DatabaseColumnBinder("DriverVersion");

			#endregion

			#region Methods

			/// <summary>
			/// Reads the row at the reader's current position and converts the id column from a
			/// string to a Guid.
			/// </summary>
			public static HardwareDriverInfo Bind(DatabaseDataReader reader)
			{
			    return new HardwareDriverInfo()
			    {
                    Id = Id.GetStringAsGuid(reader),
                    Name = Name.GetString(reader),
                    Number = Number.GetInt32(reader),
                    GroupName = GroupName.GetString(reader),
                    UseCount = UseCount.GetInt32(reader),
                    DriverVersion = DriverVersion.GetString(reader)
                };
			}

			#endregion
		}
	}
}
