/*
 * Serves configuration data sets for hosting servers and hosted hardware only, through an explicit
 * IConfigurationDataSetLoader implementation, so its members are reachable only through that
 * interface. Every other lookup throws NotSupportedException, so callers must send other entity
 * kinds to a different loader. The two supported lookups go through the application's
 * RawConfigurationLoader, reached via StaticApp.App on each call, and return the DataSet of what
 * it loads. Any failure during loading is rethrown as GetServerConfigurationException wrapping the
 * original exception.
 */
using VideoOS.Administration.Client;
using VideoOS.Common.Integration.Configuration;

namespace VideoOS.Administration.AddIn
{
	/// <summary>
	/// Data set loader for:
	/// - Hosting server
	/// - Hosted devices
	/// </summary>
	internal class HostingDataLoader : IConfigurationDataSetLoader
	{
		// The running admin client's application state.
		private static App App => StaticApp.App;

		#region IConfigurationDataSetLoader Members

		/// <summary>
		/// Constant true with no state behind it; the loader never switches modes.
		/// </summary>
		bool IConfigurationDataSetLoader.IsDynamicLoader
		{
			get { return true; }
		}

		/// <summary>
		/// This and the other unsupported lookups throw the same exception and message, so the
		/// exception type is the only way to tell an unsupported lookup apart.
		/// </summary>
		ConfigurationDataSet IConfigurationDataSetLoader.GetLicenseByLicenseId(System.Guid licenseId)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareDefinitionByDigest(string digest)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareByRecorderId(System.Guid recorderId)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareByHardwareId(System.Guid hardwareId)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareByHardwareIds(System.Guid[] hardwareIds)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

        /// <summary>
        /// Although it takes a hosted hardware id, it is still unsupported; hosted hardware is
        /// loaded only in bulk through GetHostedHardwareByIds.
        /// </summary>
        ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareByHostedHardwareId(int hostedHardwareId)
        {
            throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
        }

        ConfigurationDataSet IConfigurationDataSetLoader.GetHardwareByDeviceGroupId(System.Guid deviceGroupId)
        {
            throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
        }

		ConfigurationDataSet IConfigurationDataSetLoader.GetDevicesByHardwareId(System.Guid hardwareId)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetDevicesByRecorderId(System.Guid recorderId)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceByDeviceId(System.Guid deviceId)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetDevicesByDeviceIds(System.Guid[] deviceIds)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetLicensesByLicenseIds(System.Guid[] licenseIds)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceTracksByDeviceIds(System.Guid[] deviceIds)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetRecordingStorageDevicesByRecorderId(System.Guid recorderId)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceGroupByDeviceGroupId(System.Guid deviceGroupId)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceGroupsByParentDeviceGroupId(System.Guid parentDeviceGroupId)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceGroupMembersByDeviceGroupId(System.Guid deviceGroupId)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceGroupMembersByDeviceId(System.Guid deviceId)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceRecorderPlugin(System.Guid recorderPluginID, System.Guid deviceId)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceRecorderPlugins(System.Guid recorderPluginID, System.Guid[] deviceIds)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetDeviceRecorderPluginsByDeviceId(System.Guid deviceId)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetDevicePrivacyMaskByDeviceIds(System.Guid[] deviceIds)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}

		/// <summary>
		/// Even the generic table-name lookup is refused, so this loader cannot stand in for
		/// arbitrary tables.
		/// </summary>
		ConfigurationDataSet IConfigurationDataSetLoader.GetConfigurationDataSetTables(string[] tableNames)
		{
			throw new System.NotSupportedException("Do not use this data set for loading the selected entity.");
		}


        /// <summary>
        /// The ids are passed on unchanged, with no filtering or check for null or empty arrays;
        /// how those cases behave is left to RawConfigurationLoader.
        /// </summary>
        ConfigurationDataSet IConfigurationDataSetLoader.GetHostingServersByIds(int[] ids)
		{
			try
			{
                // App is read at call time, so the result reflects whatever application state
                // StaticApp.App holds when the lookup runs, not when the loader was created.
                return App.RawConfigurationLoader.LoadHostingServersByIds(ids).DataSet;
			}
			catch (System.Exception e)
			{
                // Every exception raised inside the try, including one from reading App or its
                // loader, becomes a GetServerConfigurationException with the original as
                // InnerException, so callers can catch one type and look at the inner exception
                // for the cause.
                throw new GetServerConfigurationException("Failed to get hosting servers by ids.", e);
			}
		}

		ConfigurationDataSet IConfigurationDataSetLoader.GetHostedHardwareByIds(int[] ids)
		{
			try
			{
                // Same pattern as the hosting server lookup, with integer ids passed straight
                // through and only the DataSet of the result returned.
                return App.RawConfigurationLoader.LoadHostedHardwareByIds(ids).DataSet;
			}
			catch (System.Exception e)
			{
                // The message names the hosted hardware lookup, so a logged failure shows which of
                // the two supported calls failed.
                throw new GetServerConfigurationException("Failed to get hosted hardware by ids.", e);
			}
		}

		#endregion
	}
}
