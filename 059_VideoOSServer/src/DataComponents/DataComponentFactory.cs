/*
 * Hands out data components through the IDataComponentFactory interface, so a caller can get one
 * on demand instead of constructing a concrete type. Every Create method builds a new instance on
 * each call and keeps no reference to it, so the caller owns the result; the factory overload of
 * ConfigurationDataManager.QueryRecorderIdByDeviceId disposes its component in a using block. Two
 * of the components receive dependencies from Server.Instance at the moment they are created.
 */
using VideoOS.Server.DataComponents.ConfigurationObjects;
using VideoOS.Server.DataComponents.DeviceDataDistribution;

namespace VideoOS.Server.DataComponents
{
	/// <summary>
	/// Implementation of <see cref="IDataComponentFactory"/>
	/// </summary>
	/// <remarks>Components that needs other components can have a dependency on this instead and create other components on demand.</remarks>
	internal sealed class DataComponentFactory : IDataComponentFactory
	{
        /// <summary>
        /// This is the same concrete type that the static ConfigurationDataManager helpers
        /// construct directly.
        /// </summary>
        public IConfigurationDataComponent CreateConfigurationDataComponent()
		{
			return new ConfigurationDataComponent();
		}

		public ISiteConfigDataComponent CreateSiteConfigDataComponent()
		{
			return new SiteComponent();
		}

		public IRecorderConfigDataComponent CreateRecorderConfigDataComponent()
		{
			return new RecorderConfigDataComponent();
		}

		public IRecordingServerComponent CreateRecordingServerComponent()
		{
			return new ConfigurationObjects.RecordingServerComponent();
		}

		public IHardwareConfigDataComponent CreateHardwareConfigDataComponent()
		{
			// The SQL log factory and the corporate symmetric encryption are read from
			// Server.Instance on every call, so Server.Instance must be set up before this runs.
			return new HardwareConfigDataComponent(Server.Instance.SqlLogFactory, Server.Instance.CorporateEncryptionSymmetric);
		}

		public IDeviceDataDistributionComponent CreateDeviceDataDistributionComponent()
		{
			return new VideoOS.Server.DeviceDataDistribution.DeviceDataDistributionComponent();
		}

		public IMIPLicenseRequestComponent CreateDRARIVELLicenseRequestComponent()
		{
			return new DRARIVELLicenseRequestComponent();
		}
		public IIntegrationRegistrationsComponent CreateIntegrationRegistrationsComponent()
		{
			return new IntegrationRegistrationsComponent();
		}

		public ISystemBuilderLicenseRequestComponent CreateSystemBuilderLicenseRequestComponent()
		{
			return new SystemBuilderLicenseRequestComponent();
		}

		public ISystemSettingsComponent CreateSystemSettingsComponent()
		{
			return new SystemSettingsComponent();
		}

		public IHardwareDefinitionComponent CreateHardwareDefinitionComponent()
		{
			return new HardwareDefinitionComponent();
		}

		public IHardwareDriverComponent CreateHardwareDriverComponent()
		{
			return new HardwareDriverComponent();
		}

		public IDriverConfigDataComponent CreateDriverConfigDataComponent()
		{
			return new DriverConfigDataComponent();
		}

		public ITaskComponent CreateTaskComponent()
		{
			// Like the hardware component, each task component gets whatever corporate symmetric
			// encryption Server.Instance holds at creation time.
			return new TaskComponent(Server.Instance.CorporateEncryptionSymmetric);
		}

		public IDriverNumberComponent CreateDriverNumberComponent()
		{
			return new DriverNumberComponent();
		}

		public IEvidenceLockComponent CreateEvidenceLockComponent()
		{
			return new EvidenceLockComponent();
		}

		public ISequencesComponent CreateSequencesComponent()
		{
			return new SequencesComponent();
		}
	}
}
