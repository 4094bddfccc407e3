using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;

using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <summary>
    /// PTZ preset item.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PtzPreset : IConfigurationItem
    {
        /// <summary>
        ///  Instantiate a PtzPreset item from a ConfigurationItem item.
        /// </summary>
        /// <param name="serverId">Server Id created from Uri</param>
        /// <param name="ptzPreset">configuration item to instantiate from.</param>
        public PtzPreset(ServerId serverId, ConfigurationItem ptzPreset)
            : base (serverId, ptzPreset)
        {
        }

        /// <summary>
        /// Instantiate a PtzPreset from a Uri
        /// </summary>
        /// <param name="serverId">Server Id created from Uri</param>
        /// <param name="path">Path from Uri</param>
        public PtzPreset(ServerId serverId, string path)
            : base(serverId, path)
        {
        }

        /// <summary>
        /// Instantiate a PtzPreset from a FQID.
        /// </summary>
        /// <param name="fqid">FQID for PTZ Preset</param>
        public PtzPreset(FQID fqid)
            : base(fqid)
        {
        }

        /// <summary>
        ///  PtzPreset Id.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string Id
        {
            // Read-only here; the value comes straight from the wrapper with no parsing.
            get { return Wrapper.GetPropertyValue("Id"); }
        }

        /// <summary>
        ///  Is the preset a GOTO preset on the device?
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool DevicePreset
        {
            get 
            {
                // A missing or non-boolean value is read as false, so an unparsable entry looks
                // the same as a non-device preset.
                string sValue = Wrapper.GetPropertyValue("DevicePreset");
                bool bValue = false;
                if (Boolean.TryParse(sValue, out bValue))
                {
                    return bValue;
                }
                return false;
            }
        }

        /// <summary>
        ///  Is the preset linked to a device-external preset identified by this (editable) Id?
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public string DevicePresetInternalId
        {
            // Read-only in this class even though the summary calls the Id editable.
            get { return Wrapper.GetPropertyValue("DevicePresetInternalId"); }
        }

		/// <summary>
		/// Is this the default preset?
		/// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool DefaultPreset
        {
			get
			{
				// Same fallback as DevicePreset: anything Boolean.TryParse rejects reads as false.
				string sValue = Wrapper.GetPropertyValue("DefaultPreset");
				bool bValue = false;
				if (Boolean.TryParse(sValue, out bValue))
				{
					return bValue;
				}
				return false;
			}
		}

        /// <summary>
        /// PTZ preset Pan position.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double Pan
        {
            get 
            {
                // Parsed with the invariant culture to match the setter, so "12.5" is read back as
                // 12.5 on a machine that uses a comma for decimals. An unparsable value reads as
                // 0, which cannot be told apart from a real 0 position.
                string sValue = Wrapper.GetPropertyValue("Pan");                
                double fValue = 0;
                if  (Double.TryParse(sValue, NumberStyles.Any, CultureInfo.InvariantCulture, out fValue))
                {
                    return fValue;
                }
                return 0;
            }
            set
            {
                // Written with the invariant culture so the getter can parse it back; the item is
                // then marked dirty so the change counts as unsaved.
                Wrapper.SetPropertyValue("Pan", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// PTZ preset Tilt position.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double Tilt
        {
            get 
            {
                // Same invariant parsing and 0 fallback as Pan.
                string sValue = Wrapper.GetPropertyValue("Tilt");                
                double fValue = 0;
                if  (Double.TryParse(sValue, NumberStyles.Any, CultureInfo.InvariantCulture, out fValue))
                {
                    return fValue;
                }
                return 0;
            }
            set
            {
                // Invariant format keeps the stored text in step with the getter's parse.
                Wrapper.SetPropertyValue("Tilt", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        /// PTZ preset Zoom position.
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public double Zoom
        {
            get 
            {
                // Same invariant parsing and 0 fallback as Pan.
                string sValue = Wrapper.GetPropertyValue("Zoom");                
                double fValue = 0;
                if  (Double.TryParse(sValue, NumberStyles.Any, CultureInfo.InvariantCulture, out fValue))
                {
                    return fValue;
                }
                return 0;
            }
            set
            {
                // Invariant format keeps the stored text in step with the getter's parse.
                Wrapper.SetPropertyValue("Zoom", value.ToString(CultureInfo.InvariantCulture));
                Wrapper.IsDirty = true;
            }
        }

        /// <summary>
        ///  Is the preset locked?
        /// </summary>
        [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
        public bool Locked
        {
            get 
            {
                // Any value Boolean.TryParse rejects reads as unlocked.
                string sValue = Wrapper.GetPropertyValue("Locked");
                bool bValue = false;
                if (Boolean.TryParse(sValue, out bValue))
                {
                    return bValue;
                }
                return false;
            }
            set
            {
                // bool.ToString gives "True" or "False", which Boolean.TryParse in the getter
                // reads back without regard to case.
                Wrapper.SetPropertyValue("Locked", value.ToString());
                Wrapper.IsDirty = true;
            }
        }
    }
}
