using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// PTZ preset folder.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PtzPresetFolder : IConfigurationItem
    {
        /// <summary>
        ///  Instantiate a PtzPresetFolder item from a ConfigurationItem item.
        /// </summary>
        /// <param name="serverId">Server Id created from Uri</param>
        /// <param name="ptzPresetFolder">configuration item to instantiate from.</param>
        public PtzPresetFolder(ServerId serverId, ConfigurationItem ptzPresetFolder)
            : base (serverId, ptzPresetFolder)
        {
        }

        /// <summary>
        /// Instantiate a PtzPresetFolder from a Uri
        /// </summary>
        /// <param name="serverId">Server Id created from Uri</param>
        /// <param name="path">Path from Uri</param>
        public PtzPresetFolder(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Instantiate a PtzPresetFolder from a FQID.
        /// </summary>
        /// <param name="fqid">FQID for PTZ Preset Folder</param>
		public PtzPresetFolder(FQID fqid) : base (fqid)
		{
		}

        /// <summary>
        /// PTZ presets.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ICollection<PtzPreset> PtzPresets
        {
            get 
            {
                // Children of any type are returned by the wrapper; only those of type "PtzPreset"
                // are kept. A new list is built on each read, so changes to it do not affect the
                // folder.
                ConfigurationItem[] wrappedItems = Wrapper.Children();
                List<PtzPreset> items = new List<PtzPreset>();
                foreach (ConfigurationItem wrappedItem in wrappedItems)
                {
                    if (wrappedItem.ItemType == "PtzPreset")
                    {
                        items.Add(new PtzPreset(ServerId, wrappedItem));
                    }
                }
                return items;
            }
        }

        /// <summary>
        /// Add a PTZ preset.
        /// </summary>
        /// <param name="name">New preset name.</param>
        /// <param name="description">New preset description.</param>
        /// <param name="pan">New preset Pan position.</param>
        /// <param name="tilt">New preset Tilt position.</param>
        /// <param name="zoom">New preset Zoom position.</param>
        /// <returns>an instance of ServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public  ServerTask AddPtzPreset(string name, string description, double pan, double tilt, double zoom)
        {
            try
            {
                // The first call only returns a wrapper for the method's input fields; nothing is
                // added until the second ExecuteMethod call below.
                ConfigurationApiItemWrapper configurationApiItemWrapper = Wrapper.ExecuteMethod("AddPtzPreset", null);
                configurationApiItemWrapper.SetProperty("Name", name);
                configurationApiItemWrapper.SetProperty("Description", description);
                // Positions go out as invariant-culture text so a comma-decimal locale does not
                // change the value sent to the server.
                configurationApiItemWrapper.SetProperty("Pan", pan.ToString(CultureInfo.InvariantCulture));
                configurationApiItemWrapper.SetProperty("Tilt", tilt.ToString(CultureInfo.InvariantCulture));
                configurationApiItemWrapper.SetProperty("Zoom", zoom.ToString(CultureInfo.InvariantCulture));
                // Runs the method with the fields set above; the result wrapper tracks the
                // server-side task.
                ConfigurationApiItemWrapper resultWrapper = configurationApiItemWrapper.ExecuteMethod("AddPtzPreset", null);
                return new ServerTask(resultWrapper);
            }
            catch (ArgumentException e)
            {
                // Only ArgumentException is caught and logged, and the caller then gets null; any
                // other exception propagates.
                EnvironmentManager.Instance.Log(false, "PtzPresetFolder", "Unable to call method 'AddPtzPreset':" + e.Message);
            }
            return null;
        }

		/// <summary>
		/// Add a PTZ preset.
		/// </summary>
		/// <returns>an instance of AddPtzPreset ServerTask</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public AddPtzPresetServerTask AddPtzPreset()
		{
			try
			{
				// Returns the task at its input stage, leaving the caller to fill in the fields
				// and run it.
				ConfigurationApiItemWrapper resultWrapper = Wrapper.ExecuteMethod("AddPtzPreset", null);
				return new AddPtzPresetServerTask(resultWrapper);
			}
			catch (ArgumentException e)
			{
				EnvironmentManager.Instance.Log(false, "PtzPresetFolder", "Unable to call method 'AddPtzPreset':" + e.Message);
			}
			return null;
		}

		/// <summary>
		/// Remove PTZ presets.
		/// </summary>
		/// <param name="itemSelection">Presets to remove (referenced by their ids)</param>
		/// <returns>an instance of ServerTask</returns>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public  ServerTask RemovePtzPreset(string itemSelection)
        {
            try
            {
                // Same two-step call as AddPtzPreset: get the input form, set ItemSelection, then
                // execute.
                ConfigurationApiItemWrapper configurationApiItemWrapper = Wrapper.ExecuteMethod("RemovePtzPreset", null);
                // ItemSelection holds the ids of the presets to remove.
                configurationApiItemWrapper.SetProperty("ItemSelection", itemSelection);
                ConfigurationApiItemWrapper resultWrapper = configurationApiItemWrapper.ExecuteMethod("RemovePtzPreset", null);
                return new ServerTask(resultWrapper);
            }
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "PtzPresetFolder", "Unable to call method 'RemovePtzPreset':" + e.Message);
            }
            return null;
        }

		/// <summary>
		/// Remove PTZ presets.
		/// </summary>
		/// <returns>an instance of RemovePtzPreset ServerTask</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public RemovePtzPresetServerTask RemovePtzPreset()
		{
			try
			{
				// Input stage only; the caller sets the selection and runs the task.
				ConfigurationApiItemWrapper resultWrapper = Wrapper.ExecuteMethod("RemovePtzPreset", null);
				return new RemovePtzPresetServerTask(resultWrapper);
			}
			catch (ArgumentException e)
			{
				EnvironmentManager.Instance.Log(false, "PtzPresetFolder", "Unable to call method 'RemovePtzPreset':" + e.Message);
			}
			return null;
		}

		/// <summary>
		/// Set default PTZ preset.
		/// </summary>
        [SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
        [SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
        public ServerTask DefaultPtzPreset(string itemSelection)
        {
            try
            {
                // Same two-step pattern; ItemSelection names the preset to make the default.
                ConfigurationApiItemWrapper configurationApiItemWrapper = Wrapper.ExecuteMethod("DefaultPtzPreset", null);
                configurationApiItemWrapper.SetProperty("ItemSelection", itemSelection);
                ConfigurationApiItemWrapper resultWrapper = configurationApiItemWrapper.ExecuteMethod("DefaultPtzPreset", null);
				return new ServerTask(resultWrapper);
			}
            catch (ArgumentException e)
            {
                EnvironmentManager.Instance.Log(false, "PtzPresetFolder", "Unable to call method 'DefaultPtzPreset':" + e.Message);                
            }
            return null;
        }

		/// <summary>
		/// Set default PTZ preset.
		/// </summary>
		/// <returns>an instance of DefaultPtzPreset ServerTask</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public DefaultPtzPresetServerTask DefaultPtzPreset()
		{
			try
			{
				// Input stage only; the caller sets the selection and runs the task.
				ConfigurationApiItemWrapper resultWrapper = Wrapper.ExecuteMethod("DefaultPtzPreset", null);
				return new DefaultPtzPresetServerTask(resultWrapper);
			}
			catch (ArgumentException e)
			{
				EnvironmentManager.Instance.Log(false, "PtzPresetFolder", "Unable to call method 'DefaultPtzPreset':" + e.Message);
			}
			return null;
		}

		/// <summary>
		/// Get device presets (fetched from device) for device on which the Analytics event is defined.
		/// </summary>
		/// <param name="sessionDataId">SessionDataId retrieved from AnalystsEventFolder.GenerateEvent(string triggerItemPath, string description)</param>
		/// <returns>new ServerTask</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public ClassCollectionServerTask GetDevicePresets(int sessionDataId)
		{
			try
			{
				// Unlike the other methods, this runs in one call with SessionDataId passed as an
				// invariant-culture string.
				ConfigurationApiItemWrapper resultWrapper = Wrapper.ExecuteMethod("GetDevicePresets",			
					new Property() { Key = "SessionDataId", Value = sessionDataId.ToString(CultureInfo.InvariantCulture) });
				// A GetDevicePresetsServerTask is returned through the ClassCollectionServerTask
				// return type.
				return new GetDevicePresetsServerTask(resultWrapper);
			}
			catch (ArgumentException e)
			{
				EnvironmentManager.Instance.Log(false, "PtzPresetFolder", "Unable to call method 'GetDevicePresets':" + e.Message);
			}
			return null;
		}

		/// <summary>
		/// Get device presets (fetched from device) for device on which the Analytics event is defined.
		/// </summary>
		/// <returns>an instance of GetDevicePresets ServerTask</returns>
		[SuppressMessage("Microsoft.Design", "CA1024: UsePropertiesWhereAppropriate")]
		[SuppressMessage("Microsoft.Naming", "CA1704: IdentifiersShouldBeSpelledCorrectly")]
		public GetDevicePresetsServerTask GetDevicePresets()
		{
			try
			{
				// The same as the overload taking an id, with SessionDataId fixed at 0.
				ConfigurationApiItemWrapper resultWrapper = Wrapper.ExecuteMethod("GetDevicePresets",
					new Property() { Key = "SessionDataId", Value = 0.ToString(CultureInfo.InvariantCulture) });
				return new GetDevicePresetsServerTask(resultWrapper);
			}
			catch (ArgumentException e)
			{
				EnvironmentManager.Instance.Log(false, "PtzPresetFolder", "Unable to call method 'GetDevicePresets':" + e.Message);
			}
			return null;
		}
	}
}
