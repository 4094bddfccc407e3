/*
 * Names the built-in permission keys as read-only strings, grouped by nested structs into camera,
 * input, output and microphone device rights, PTZ control rights and application access rights.
 */
namespace VideoOS.Shared.ActiveDirectory
{
	public class BuiltInPermissions
	{
		/// <summary>
		/// The private constructor leaves the class as a holder of constants with no instances.
		/// </summary>
		private BuiltInPermissions()
		{
		}

		public struct DeviceSecurity
		{
			public struct Camera
			{
				public static readonly string Live = "DEVICELIVEVIEW";
				public static readonly string Recorded = "DEVICERECORDEDBROWSE";
				public static readonly string RecordedExportAVI = "DEVICERECORDEDEXPORTAVI";
				public static readonly string RecordedExportJPEG = "DEVICERECORDEDEXPORTJPG";
			}

			public struct Input
			{
				public static readonly string ReadValue = "DEVICEREADINPUT";
			}

			public struct Output
			{
				public static readonly string Activate = "DEVICEACTIVEOUTPUT";
			}

			public struct Microphone
			{
				public static readonly string Live = "DEVICEMICLIVEVIEW";
				public static readonly string Recorded = "DEVICEMICRECORDEDBROWSE";
				public static readonly string RecordedExport = "DEVICEMICRECORDEDEXPORT";
			}
		}

		
		/// <summary>
		/// PTZ sits beside DeviceSecurity rather than inside it, so it is reached as
		/// BuiltInPermissions.PTZ.
		/// </summary>
		public struct PTZ
		{
			public static readonly string ManualPTZControl = "DEVICEPTZCONTROL";
			public static readonly string PresetPTZControl = "DEVICEPTZPRESETS";
			public static readonly string PTZPriority = "DEVICEPTZPRIORITY";
		}


		public struct ApplicationSecurity
		{
			public static readonly string RemoteViewerAccess = "APPLICATIONACCESSREMOTEVIEWER";
			public static readonly string EnterpriseManagerAccess = "APPLICATIONACCESSENTERPRISEMANAGER";
			public static readonly string ExternalAccess = "APPLICATIONACCESSEXTERNAL";
		}
	}
}
