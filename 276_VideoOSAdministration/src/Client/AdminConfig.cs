using System;
using VideoOS.Common.Integration;

namespace VideoOS.Administration.Client
{
    /// <summary> 
    /// The configuration values in the "adminconfig.xml" file. 
    /// </summary>
    public static class AdminConfig
    {
        /// <summary>
        /// The language used in the Configuration Client when the client started.
        /// </summary>
        public static string InstalledLanguage
        {
            // note this is from an AdminConfig element, not a client config element:
            get;
            private set;
        }

        /// <summary>
        /// The maximum number of device that the CommonItemsDisplay (CID) will load. 
        /// For example the CID is used by the smart client to load IL_camera, IO-in, IO-out and Metadata Source devices.
        /// </summary>
        public static int GetMaxNoDevicesInCommonDisplay
        {
            get
            {
                int maxNoDevicesInCid;
                // Unlike the other limits, a missing or non-numeric setting throws an exception
                // instead of falling back to a default.
                if (!int.TryParse(System.Configuration.ConfigurationManager.AppSettings["VideoOS.Administration.AddIn.MaxNoDevicesInCommonDisplay"], out maxNoDevicesInCid))
                {
                    throw CreateException("App setting 'VideoOS.Administration.AddIn.MaxNoDevicesInCommonDisplay' could not be converted to an Int32.");
                }
                return maxNoDevicesInCid;
            }
        }
        private static Exception CreateException(string msg)
        {
            var exc = new Exception(msg);
            return exc;
        }

        /// <summary>
        /// The maximum number of devices to add using auto-detect.
        /// </summary>
        public static int GetAutoDetectMaxAddHardwareItems
        {
            get
            {
                int DefaultMaxAdd = 100;
                int autoDetectMaxAddHardwareItems = DefaultMaxAdd;
                string appSetting = System.Configuration.ConfigurationManager.AppSettings["VideoOS.Administration.AddIn.AutoDetectMaxAddHardwareItems"];
                // if config value is not a valid positive integer then use the default
                if (!String.IsNullOrEmpty(appSetting) && !Int32.TryParse(appSetting, out autoDetectMaxAddHardwareItems))
                {
                    autoDetectMaxAddHardwareItems = DefaultMaxAdd;
                }
                // ensure the auto detect max add limit is in the range 1 to 500
                return Math.Min(Math.Max(autoDetectMaxAddHardwareItems, 1), 500);
            }
        }

        /// <summary>
        /// Gets the GOP byte count limit.
        /// </summary>
        /// <value>The byte count limit for a GOP.</value>
        public static int GetGopByteCountLimit
        {
            get
            {
                const int minByteCountLimit = 1048576; // 1 mb
                const int maxByteCountLimit = 31457280; // 30 mb
                const int defaultByteCountLimit = 20971520; // 20 mb
                int gopByteCountLimit = defaultByteCountLimit;
                string appSetting = System.Configuration.ConfigurationManager.AppSettings["VideoOS.Administration.Client.GopByteCountLimit"];
                // if there is an app setting that is valid then use it
                if (!String.IsNullOrEmpty(appSetting))
                {
                    // TryParse sets the out value to 0 on failure, so the default has to be
                    // assigned again here.
                    if (!Int32.TryParse(appSetting, out gopByteCountLimit))
                    {
                        gopByteCountLimit = defaultByteCountLimit;
                    }
                    // Out-of-range values fall back to the default rather than being clamped, so
                    // 40 MB gives 20 MB, not 30 MB.
                    if (gopByteCountLimit < minByteCountLimit || gopByteCountLimit > maxByteCountLimit)
                    {
                        gopByteCountLimit = defaultByteCountLimit;
                    }
                }
                return gopByteCountLimit;
            }
        }

        /// <summary>
        /// Gets the GOP frame count limit.
        /// </summary>
        /// <value>The GOP frame count limit.</value>
        public static int GetGopFrameCountLimit
        {
            get
            {
                const int minFrameCountLimit = 1;
                const int maxFrameCountLimit = 10000;
                const int defaultFrameCountLimit = 5000;
                int gopFrameCountLimit = defaultFrameCountLimit;
                string appSetting = System.Configuration.ConfigurationManager.AppSettings["VideoOS.Administration.Client.GopFrameCountLimit"];
                // if there is an app setting that is valid use it
                if (!String.IsNullOrEmpty(appSetting))
                {
                    if (!Int32.TryParse(appSetting, out gopFrameCountLimit))
                    {
                        gopFrameCountLimit = defaultFrameCountLimit;
                    }
                    // Out-of-range values fall back to 5000 rather than being clamped, so 0 gives
                    // 5000.
                    if (gopFrameCountLimit < minFrameCountLimit || gopFrameCountLimit > maxFrameCountLimit)
                    {
                        gopFrameCountLimit = defaultFrameCountLimit;
                    }
                }
                return gopFrameCountLimit;
            }
        }

        /// <summary>
        /// Gets the GOP time span limit.
        /// </summary>
        /// <value>The GOP time span limit in milliseconds.</value>
        public static int GetGopTimeSpanLimit
        {
            get
            {
                const int minTimeSpanLimit = 1000; // one second
                const int maxTimeSpanLimit = 600000; // ten minutes
                const int defaultTimeSpanLimit = 300000; //five minutes
                int gopTimeSpanLimit = defaultTimeSpanLimit;
                string appSetting = System.Configuration.ConfigurationManager.AppSettings["VideoOS.Administration.Client.GopTimeSpanLimit"];
                // if there is an app setting that is valid use it
                if (!String.IsNullOrEmpty(appSetting))
                {
                    if (!Int32.TryParse(appSetting, out gopTimeSpanLimit))
                    {
                        gopTimeSpanLimit = defaultTimeSpanLimit;
                    }
                    // Out-of-range values fall back to five minutes rather than being clamped.
                    if (gopTimeSpanLimit < minTimeSpanLimit || gopTimeSpanLimit > maxTimeSpanLimit)
                    {
                        gopTimeSpanLimit = defaultTimeSpanLimit;
                    }
                }
                return gopTimeSpanLimit;
            }
        }

        private static string _applicationPath;

        /// <summary>
        /// Gets the path to the configuration file.
        /// </summary>
        public static string ConfigFilePath
        {
            get
            {
                string clientConfigFilePath = OemResources.Instance.Manager.ConfigFilePath;

                // Test if the config file of the same name exists in the application folder
                string fileName = System.IO.Path.GetFileName(clientConfigFilePath);
                // _applicationPath must be set before this getter runs, which is why the static
                // constructor assigns it first.
                string fileNameInApplicationPath = System.IO.Path.Combine(_applicationPath, fileName); ;

                if (System.IO.File.Exists(fileNameInApplicationPath))
                {
                    // Local configuration file (in the same folder as the executable) used
                    clientConfigFilePath = fileNameInApplicationPath;
                }

                return clientConfigFilePath;
            }
        }

        public static readonly int UICompatibilityNumber = 60;

        /// <summary>
        /// Any failure here, such as a missing file or a missing Language node, makes every later
        /// use of AdminConfig throw TypeInitializationException.
        /// </summary>
        static AdminConfig()
        {
            _applicationPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

            var doc = new System.Xml.XmlDocument();
            doc.Load(ConfigFilePath);

            InstalledLanguage = doc.SelectSingleNode("adminconfig/Language").InnerText;

            HardwareDetectionWizard = new HardwareDetectionWizardConfig();
            // Throws when the HardwareDetectionWizard element is absent.
            HardwareDetectionWizard.Initialize(doc.SelectSingleNode("adminconfig/HardwareDetectionWizard"));
        }

        public static HardwareDetectionWizardConfig HardwareDetectionWizard { get; private set; }

        /// <summary>
        /// Settings for the Hardware Detection Wizard user interface.
        /// </summary>
        public class HardwareDetectionWizardConfig
        {
            /// <summary>
            /// The maximum number of setup info collection and IDriverCommand connection threads to run at once.
            /// This limits the number of Setup Info, GetCapabilities CAPS commands and IDriverCommand connections.
            /// </summary>
            public int SetupInfoCollectMaxThreads { get; private set; }

            public HardwareDetectionWizardConfig()
            {
                SetupInfoCollectMaxThreads = 5;
            }

            internal void Initialize(System.Xml.XmlNode hardwareDetectionWizardNode)
            {
                if (hardwareDetectionWizardNode == null) { throw new ArgumentNullException("hardwareDetectionWizardNode"); }

                System.Xml.XmlNode maxThreadsNode = hardwareDetectionWizardNode.SelectSingleNode("SetupInfoCollect/@maxThreads");
                int maxThreadsConfig;
                // NumberStyles.None rejects signs, spaces and separators. When parsing fails or
                // the attribute is absent, the default of 5 is kept.
                if (maxThreadsNode != null && Int32.TryParse(maxThreadsNode.Value, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out maxThreadsConfig))
                {
                    // The value is clamped to the range 1 to 50, so 0 becomes 1 and 80 becomes 50.
                    SetupInfoCollectMaxThreads = Math.Min(Math.Max(1, maxThreadsConfig), 50);
                }
            }
        }
    }
}
