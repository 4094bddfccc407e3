using System.Security.Principal;

namespace VideoOS.Central.Shared
{
	/// <summary>
	/// Summary description for BuiltInPermissions.
	/// </summary>
	public class BuiltInPermissions
	{
		/// <summary>
		/// Private so the class only serves as a holder for the permission name constants below.
		/// </summary>
		private BuiltInPermissions()
		{
		}

		/// <summary>
		/// Nested structs only group the string constants; the values are compared as plain keys,
		/// so changing a string breaks roles that already store it.
		/// </summary>
		public struct Config
		{
			/// <summary>
			/// To permit editing of users in config 
			/// </summary>
			public static readonly string User = "CONFIGUSER";
			/// <summary>
			/// To permit editing of maps
			/// </summary>
			public static readonly string Map = "CONFIGMAP";
		}

		/// <summary>
		/// These values are matched against the function keys a role holds.
		/// </summary>
		public struct Alarm
		{
			/// <summary>
			/// Can read alarms: open the alarm manager
			/// </summary>
			public static readonly string AlarmRead = "ALARMREAD";
			/// <summary>
			/// Can modify alarms: edit owner and state
			/// </summary>
			public static readonly string AlarmClear = "ALARMCLEAR";
		}

		/// <summary>
		/// Application security permissions
		/// </summary>
		public struct ApplicationSecurity
		{
			/// <summary>
			/// Access the Central application from the configuration part
			/// </summary>
			public static readonly string ConfigAccess = "APPLICATIONACCESSCONFIG";
			/// <summary>
			/// Access the Central application from the client part
			/// </summary>
			public static readonly string ClientAccess = "APPLICATIONACCESSCLIENT";
		}
	}
}
