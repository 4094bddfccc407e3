namespace VideoOS.Platform
{
    /// <summary>
    /// You can change or read some behaviors in the VideoOS.Platform namespace using this class.
    /// The members have a default value which can be changed using the method ApplyOption().
    /// </summary>
    public static class EnvironmentOptions
    {
        /// <summary>
        /// Can be set to Yes to make an applicaion be a Control drarivel usage without showing a visible window. Default is No.
        /// </summary>
        public const string UseControlForMessaging = "UseControlForMessaging";

        /// <summary>
        /// Can be set to No to disable use of ping commandos before opening an SDK connection. Default is Yes.
        /// </summary>
        public const string UsePing = "UsePing";

        /// <summary>
        /// Can be set to Yes to use VideoOSShell instead of parts of GraphicsFramework. Default is No.
        /// </summary>
        public const string ToolkitFork = "ToolkitFork";

        /// <summary>
        /// Can be set to Yes to detach item hierarchy from environment item hierarchy. Default is No.
        /// </summary>
        public const string DualItemHierarchy = "DualItemHierarchy";

        /// <summary>
        /// These names and values are const, so other assemblies copy the text in when they are
        /// built, and a changed value reaches them only after they are rebuilt. OptionYes and
        /// OptionNo are the values for the Yes/No options in this class, such as UsePing and
        /// UseActiveX.
        /// </summary>
        public const string OptionYes = "Yes";
        public const string OptionNo = "No";

        /// <summary>
        /// The key text equals the member name here, as it does for most options in this class.
        /// MulticastLog and MulticastErrorRate are the exceptions.
        /// </summary>
        public const string CompanyNameFolder = "CompanyNameFolder";

        public const string Manufacturer = "Manufacturer";

        /// <summary>
        /// Selects the method used for hardware accelleration during decoding.
        /// VideoOS Player will switch automatically to software decoding in cases where the selected option for hardware decoding can not be used.
        /// </summary>
        public const string HardwareDecodingMode = "HardwareDecodingMode";
        /// <summary>
        /// Selects the hardware decoding method automatically.
        /// </summary>
        public const string OptionHardwareDecodingModeAuto = "Auto";
        /// <summary>
        /// Uses hardware decoding with Nvidia CUVID if an Nvidia GPU is detected, otherwise hardware decoding is not supported.
        /// </summary>
        public const string OptionHardwareDecodingModeAutoNvidia = "AutoNvidia";
        /// <summary>
        /// Uses hardware decoding with Nvidia CUVID if an Nvidia GPU is detected, otherwise falls back to software decoding.
        /// </summary>
        public const string OptionHardwareDecodingModeOnlyNvidia = "OnlyNvidia";
        /// <summary>
        /// Uses hardware decoding with Intel QuickSync if an Intel CPU with a GPU is detected, otherwise falls back to software decoding.
        /// </summary>
        public const string OptionHardwareDecodingModeOnlyIntel = "OnlyIntel";
        /// <summary>
        /// Disables hardware decoding in all cases.
        /// </summary>
        public const string OptionHardwareDecodingModeOff = "Off";

        /// <summary>
        /// Can be set to Yes to reverse PTZ tilt values for continues move operations. Default is No.
        /// </summary>
        public const string PtzReverseTiltForContinuesMoves = "PtzReverseTiltForContinuesMoves";

        /// <summary>
        /// Can be used set the number of threads used for software decoding. The maximum number that can be set is 16.
        /// </summary>
        public const string SoftwareDecodingThreads = "SoftwareDecodingThreads";

        /// <summary>
        /// Number of seconds between checking if a configuration has changed. Default 10.
        /// </summary>
        public const string ConfigurationChangeCheckInterval = "ConfigurationChangeCheckInterval";

        /// <summary>
        /// Will use ActiveX Player when a MessageComm.ShowViewGroup with flag VideoOSKernel.DisplayFlags.DisplayInActiveXWindow  is called. Default is No.
        /// </summary>
        public const string UseActiveX = "UseActiveX";

        /// <summary>
        /// Forces logging level 3 for the ActiveX Player communication. Default is No.
        /// </summary>
        public const string PlayerDiagnosticLevel = "PlayerDiagnosticLevel";

        /// <summary>
        /// Controls file name prefix for all log files when invoked from EnvironmentManager.Instance.Start. Default is process sequence number, unique to each process if a large number of processes have the same executable name.
        /// </summary>
        public const string LogPrefix = "LogPrefix";

        /// <summary>
        /// Unlike most keys in this class, this text is all upper case rather than the member's own
        /// spelling. A literal string used in place of this constant must therefore be written in
        /// that form.
        /// </summary>
        public const string MulticastLog = "MULTICASTLOG";

        public const string MulticastErrorRate = "MULTICASTERRORRATE";

        public const string ConnectionCheckTimeout = "ConnectionCheckTimeout";

        /// <summary>
        /// Can be set to Yes to allow ViewControl to support changing layout. Simulated item selection will work, but it will select items as defined by the predefined layout.
        /// </summary>
        public const string ViewControlSupportChangeLayout = "ViewControlSupportChangeLayout";
    }
}
