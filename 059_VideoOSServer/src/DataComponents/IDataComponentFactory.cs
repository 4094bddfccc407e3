using VideoOS.Server.DataComponents.ConfigurationObjects;

namespace VideoOS.Server.DataComponents
{
    /// <summary>
    /// Interface for DataComponentFactories (each version of the database may have a dedicated factory implementation).
    /// </summary>
    internal interface IDataComponentFactory
    {
        #region Methods

        /// <summary>
        /// Creates a configuration data component.
        /// </summary>
        /// <returns>The new instance.</returns>
        IConfigurationDataComponent CreateConfigurationDataComponent();

        /// <summary>
        /// Creates a site configuration data component.
        /// </summary>
        /// <returns>The new instance.</returns>
        ISiteConfigDataComponent CreateSiteConfigDataComponent();

        /// <summary>
        /// Creates the recorder configuration data component.
        /// </summary>
        /// <returns>Th new instance.</returns>
        IRecorderConfigDataComponent CreateRecorderConfigDataComponent();

        /// <summary>
        /// Creates the recording server data component.
        /// </summary>
        /// <returns>The new instance.</returns>
        IRecordingServerComponent CreateRecordingServerComponent();
        
        /// <summary>
        /// Creates hardware config data component.
        /// </summary>
        /// <returns>The new instance.</returns>
        IHardwareConfigDataComponent CreateHardwareConfigDataComponent();

        /// <summary>
        /// Creates the hardware definition data component.
        /// </summary>
        /// <returns>The new instance.</returns>
        IHardwareDefinitionComponent CreateHardwareDefinitionComponent();

        /// <summary>
        /// Creates the hardware driver data component.
        /// </summary>
        /// <returns>The new instance.</returns>
        IHardwareDriverComponent CreateHardwareDriverComponent();

        /// <summary>
        /// Creates the device data distribution component.
        /// </summary>
        /// <returns>The new instance.</returns>
        IDeviceDataDistributionComponent CreateDeviceDataDistributionComponent();

        /// <summary>
        /// Creates the DRARIVEL license request component.
        /// </summary>
        /// <returns>The new instance.</returns>
        IMIPLicenseRequestComponent CreateDRARIVELLicenseRequestComponent();

        /// <summary>
        /// Creates the integration registrations component.
        /// </summary>
        /// <returns>The new instance.</returns>
        IIntegrationRegistrationsComponent CreateIntegrationRegistrationsComponent();

        /// <summary>
        /// Creates the system builder license request component.
        /// </summary>
        /// <returns>The new instance.</returns>
        ISystemBuilderLicenseRequestComponent CreateSystemBuilderLicenseRequestComponent();

        /// <summary>
        /// Creates the system settings component. This component is used to query system setting.
        /// </summary>
        /// <returns>The new instance.</returns>
        ISystemSettingsComponent CreateSystemSettingsComponent();

        /// <summary>
        /// Creates the driver configuration component.
        /// </summary>
        /// <returns>The new instance.</returns>
        IDriverConfigDataComponent CreateDriverConfigDataComponent();

        /// <summary>
        /// Creates the task component.
        /// </summary>
        /// <returns>The new instance.</returns>
        ITaskComponent CreateTaskComponent();

        /// <summary>
        /// Creates the driver number component.
        /// </summary>
        /// <returns>The new instance.</returns>
        IDriverNumberComponent CreateDriverNumberComponent();

        /// <summary>
        /// Creates the evidence lock component.
        /// </summary>
        /// <returns>The new instance.</returns>
        IEvidenceLockComponent CreateEvidenceLockComponent();
        
        /// <summary>
        /// Creates the sequences component.
        /// </summary>
        /// <returns>The new instance.</returns>
        ISequencesComponent CreateSequencesComponent();

        #endregion
    }
}
