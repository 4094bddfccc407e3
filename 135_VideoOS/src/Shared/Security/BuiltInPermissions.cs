/*
 * Holds the fixed text keys for built-in permissions, grouped by area in nested structs: the
 * device kinds (camera, input, output, microphone, speaker), PTZ control, view groups, enterprise
 * server settings and application access modes. The structs carry no instance data and act only as
 * a way to address a key by path, for example BuiltInPermissions.DeviceSecurity.Camera.Live. Each
 * key is a static readonly string rather than a const, so code in other assemblies reads the value
 * from this assembly when it runs instead of keeping its own compiled-in copy.
 */
namespace VideoOS.Shared.Security
{
    /// <summary>
    /// Predefined keys to be used to acquire permission information for the built in permissions.
    /// </summary>
    public class BuiltInPermissions
    {
        /// <summary>
        /// The only constructor is private, so no other class can create an instance of
        /// BuiltInPermissions or derive from it. Only the nested key groups are meant to be used.
        /// </summary>
        private BuiltInPermissions()
        {
        }

        /// <exclude />
        public struct DeviceSecurity
        {
            /// <exclude />
            public struct Camera
            {
                /// <exclude />
                public static readonly string Visible = "DEVICEVISIBLE";
                /// <exclude />
                public static readonly string Live = "DEVICELIVEVIEW";
                /// <exclude />
                public static readonly string Recorded = "DEVICERECORDEDBROWSE";
                /// <exclude />
                public static readonly string RecordedExportAVI = "DEVICERECORDEDEXPORTAVI";
                /// <exclude />
                public static readonly string RecordedExportJPEG = "DEVICERECORDEDEXPORTJPG";
                /// <exclude />
                public static readonly string RecordedSmartSearch = "DEVICERECORDEDSMARTSEARCH";
                /// <exclude />
                public static readonly string RecordedGetSequences = "DEVICERECORDEDGETSEQUENCES";
                /// <exclude />
                public static readonly string RecordedExportDatabase = "DEVICERECORDEDEXPORTDATABASE";
            }
            /// <exclude />
            public struct Input
            {
                /// <exclude />
                public static readonly string Visible = "DEVICEINPUTVISIBLE";
                /// <exclude />
                public static readonly string ReadValue = "DEVICEREADINPUT";
            }
            /// <exclude />
            public struct Output
            {
                /// <exclude />
                public static readonly string Visible = "DEVICEOUTPUTVISIBLE";
                /// <exclude />
                public static readonly string Activate = "DEVICEACTIVEOUTPUT";
            }
			
			/// <exclude />
			public struct Microphone
			{
				/// <exclude />
				public static readonly string Visible = "DEVICEMICVISIBLE";
				/// <exclude />
				public static readonly string Live = "DEVICEMICLIVEVIEW";
				/// <exclude />
				public static readonly string Recorded = "DEVICEMICRECORDEDBROWSE";
				/// <exclude />
				public static readonly string RecordedExport = "DEVICEMICRECORDEDEXPORT";
			}
			
			/// <exclude />
			public struct Speaker
			{
				/// <exclude />
				public static readonly string Visible = "DEVICESPEAKERVISIBLE";
				/// <exclude />
				public static readonly string Live = "DEVICESPEAKERLIVEVIEW";
			}
        }

        /// <exclude />
        public struct PTZ
        {
            /// <exclude />
            public static readonly string ManualPTZControl = "DEVICEPTZCONTROL";
            /// <exclude />
            public static readonly string PresetPTZControl = "DEVICEPTZPRESETS";
            /// <exclude />
            public static readonly string PTZPriority = "DEVICEPTZPRIORITY";
        }

        /// <exclude />
        public struct ViewGroup
        {
            /// <exclude />
            public static readonly string Visible = "VIEWGROUPVISIBLE";
            /// <exclude />
            public static readonly string ReadOnly = "VIEWGROUPREADONLY";
        }

        /// <exclude />
        public struct EnterpriseServer
        {
            /// <exclude />
            public static readonly string Enabled = "ENTERPRISESERVERENABLED";
            /// <exclude />
            public static readonly string UserName = "ENTERPRISESERVERUSERNAME";
            /// <exclude />
            public static readonly string Password = "ENTERPRISESERVERPASSWORD";
        }

        /// <exclude />
        public struct ApplicationSecurity
        {
            /// <exclude />
            public static readonly string RemoteViewerAccess = "APPLICATIONACCESSREMOTEVIEWER";
            /// <exclude />
            public static readonly string ManagerAccess = "APPLICATIONACCESSMANAGER";
            /// <exclude />
            public static readonly string ExternalAccess = "APPLICATIONACCESSEXTERNAL";
            /// <exclude />
            public static readonly string RemoteViewerLiveModeAccess = "APPLICATIONACCESSREMOTEVIEWERLIVEMODE";
            /// <exclude />
            public static readonly string RemoteViewerBrowseModeAccess = "APPLICATIONACCESSREMOTEVIEWERBROWSEMODE";
            /// <exclude />
            public static readonly string RemoteViewerSetupModeAccess = "APPLICATIONACCESSREMOTEVIEWERSETUPMODE";
        }
    }
}
