/*
 * Maps the recording server tool option onto typed properties over Wrapper's string values. Three
 * timeouts are read as integers and one flag as a boolean. The device error timeout is kept as a
 * raw string, next to a dictionary from Wrapper.GetEnumValues. Reads fall back to 0 or false when
 * the stored text does not parse. Each setter writes the text form and then sets Wrapper.IsDirty.
 */
using System.Collections.Generic;
using VideoOS.ConfigurationApi.ClientService;
using VideoOS.Platform;

namespace VideoOS.Platform.ConfigurationItems
{
    /// <exclude />
	[System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverage]
	public class ToolOptionRecordingServer : IConfigurationItem
    {
        /// <exclude/>
        public ToolOptionRecordingServer(ServerId serverId, ConfigurationItem toolOptionRecordingServer) : base(serverId, toolOptionRecordingServer)
        {
        }
        /// <exclude/>
        public ToolOptionRecordingServer(ServerId serverId, string path) : base(serverId, path)
        {
        }
        /// <exclude/>
        public ToolOptionRecordingServer(FQID fqid) : base( fqid )
        {
        }
		/// <summary>
		/// Only whole numbers parse, so stored text such as "30.5" or "30s" reads as 0. No range is
		/// enforced, so a negative value written through the setter is stored and read back
		/// unchanged.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public int PtzManualSessionTimeoutSec
		{
		    get
		    {
				string value = Wrapper.GetPropertyValue("PtzManualSessionTimeoutSec");
				int number = default(int);
				if (int.TryParse(value,out number))
				{
					return number;
				}
				return default(int);
			}
		    set
		    {
			    // Written with InvariantCulture, so the stored text does not depend on the current
			    // culture's number format.
			    Wrapper.SetPropertyValue("PtzManualSessionTimeoutSec", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			    Wrapper.IsDirty = true;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public int PausePatrollingTimeoutSec
		{
		    get
		    {
				// Uses the same parse-or-zero fallback as the other timeouts.
				string value = Wrapper.GetPropertyValue("PausePatrollingTimeoutSec");
				int number = default(int);
				if (int.TryParse(value,out number))
				{
					return number;
				}
				return default(int);
			}
		    set
		    {
			    Wrapper.SetPropertyValue("PausePatrollingTimeoutSec", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			    Wrapper.IsDirty = true;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public int PtzReservedSessionTimeoutSec
		{
		    get
		    {
				// Uses the same parse-or-zero fallback as the other timeouts.
				string value = Wrapper.GetPropertyValue("PtzReservedSessionTimeoutSec");
				int number = default(int);
				if (int.TryParse(value,out number))
				{
					return number;
				}
				return default(int);
			}
		    set
		    {
			    Wrapper.SetPropertyValue("PtzReservedSessionTimeoutSec", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			    Wrapper.IsDirty = true;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public bool PtzUseDefaultPresetAsPtzHome
		{
		    get
		    {
				// Text that bool.TryParse rejects, including null or empty, reads as false.
				string value = Wrapper.GetPropertyValue("PtzUseDefaultPresetAsPtzHome");
				bool result = default(bool);
				if (bool.TryParse(value,out result))
				{
					return result;
				}
				return default(bool);
			}
		    set
		    {
			    Wrapper.SetPropertyValue("PtzUseDefaultPresetAsPtzHome", value.ToString());
			    Wrapper.IsDirty = true;
			}
		}

		/// <exclude/>
        public Dictionary<string, string> DeviceErrorTimeoutSecValues
        {
            // Fetched from Wrapper on each access. The DeviceErrorTimeoutSec setter below does not
            // consult it.
            get
            {
                return Wrapper.GetEnumValues("DeviceErrorTimeoutSec");
            }
        }
		/// <summary>
		/// Unlike the other timeouts, this value is stored and returned as text with no parsing.
		/// The setter writes whatever string it is given, without checking it against
		/// DeviceErrorTimeoutSecValues.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly")]
		/// <exclude/>
		public string DeviceErrorTimeoutSec
		{
		    get
		    {
				return Wrapper.GetPropertyValue("DeviceErrorTimeoutSec");
			}
		    set
		    {
			    Wrapper.SetPropertyValue("DeviceErrorTimeoutSec", value);
			    Wrapper.IsDirty = true;
			}
		}
    }
}
