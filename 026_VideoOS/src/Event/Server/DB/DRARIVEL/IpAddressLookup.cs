/*
 * Looks up the URI stored on the hardware that owns a given device and returns it normalized
 * through UriBuilder, or an empty string when no row exists or the query fails.
 */
using System;
using System.Data;

using VideoOS.EventServer.Common.Infrastructure.Repository;
using VideoOS.Platform;
using VideoOS.Utilities.Database;

namespace VideoOS.Event.Server.DB.DRARIVEL
{
	static internal class IpAddressLookup
	{
		internal static string GetCorporateIpAddress(Guid cameraId)
		{
			var cmdStr =
				$"SELECT [URI] FROM [dbo].[Hardware]" +
				$"JOIN [dbo].[Devices]" +
				$"ON [dbo].[Hardware].[IDHardware] = [dbo].[Devices].[IDHardware]" +
				$"WHERE [IDDevice] = @id";
			try
			{
				return DBConnectionManager.SqlConnectionManager.ExecuteRetryable((connection) =>
				{
					using (var command = connection.CreateCommand(cmdStr))
					{
						command.AddParameters(new DatabaseParameter("@id", SqlDbType.NVarChar) { Value = cameraId.ToString() });

						using (var reader = command.ExecuteReader())
						{
							if (reader.Read())
							{
								var uri = reader.GetString(reader.GetOrdinal("URI"));
								return new UriBuilder(uri).Uri.ToString();
							}
						}
					}

					// A device with no matching row yields an empty string. A NULL URI makes
					// GetString throw, and the catch below also turns that into an empty string.
					return String.Empty;
				});
			}
			catch (Exception e)
			{
				EnvironmentManager.Instance.Log(true, nameof(GetCorporateIpAddress), e.Message, e);
			}

			return string.Empty;
		}
	}
}
