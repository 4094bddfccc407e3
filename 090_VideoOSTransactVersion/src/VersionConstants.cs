using System;
using System.Drawing;
using System.Reflection;

namespace VideoOS.Transact.Version
{
    /// <summary>
    /// Contains various constants concerning the application version.
    /// The values are defined as static read-only fields.
    /// All constants act like a documentation of the application version and actually apply to dependent applications.
    /// </summary>
    public static class VersionConstants
    {
        /// <summary>
        /// Build number of released application.
        /// The build number will be visible to the end user.
        /// </summary>
        public static readonly string BuildNumber = @"96102";

        /// <summary>
        /// Product code - is appended to the SLC.
        /// All custom builds based on the public code must have their own product code.
        /// The product code allows us to determine what software has generated an SLC.
        /// In addition, as all 3rd party builds based on the public code must have a custom product code.
        /// This allows for the partner to internally determine which software and what version has generated an SLC.
        /// </summary>
        public static readonly string ProductCode = @"865";

        /// <summary>
        /// Product Serial Code - Appended to the SLC - 4100. No other numbers are allowed. But there is no need to change this (pure convention only)
        /// </summary>
        public static readonly int SerialCode = 4100;

        /// <summary>
        /// CLC Checksum CheckStryle - for product specific licenseinformation.
        /// false indicates CheckStryle Version A
        /// true indicates CheckStryle Version B
        /// </summary>
        public static readonly bool CLCCheckStyle = false;

        /// <summary>
        /// The help file name.
        /// </summary>
        public static readonly string HelpFileName = "Help.chm";

        /// <summary>
        /// The product core name (Transact).
        /// Should NOT be used for several different applications, where it is relevant to be able to differentiate them, like shortcuts.
        /// </summary>
        public static readonly string ProductCoreName = @"Transact";

        /// <summary>
        /// The product base name (MeltaLio Transact).
        /// Should NOT be used for several different applications, where it is relevant to be able to differentiate them, like shortcuts.
        /// </summary>
        public static readonly string ProductBaseName = @"MeltaLio Transact";

        /// <summary>
        /// The company name.
        /// </summary>
        public static readonly string CompanyName = @"Contoso";

        /// <summary>
        /// The current application version.
        /// </summary>
        public static readonly string VersionName = @"2.5h";

        /// <summary>
        /// A copyright string to attach to the application.
        /// </summary>
        public static readonly string Copyright = @"Copyright © 2000-2012 Contoso Ltd";

        /// <summary>
        /// The name of the running application.
        /// Can be used to quickly differentiate using applications when they share other common constants.
        /// </summary>
        public static readonly string TrayAppName = @"Manager";

        /// <summary>
        /// The name of the Administrative application.
        /// Can be used to quickly differentiate using applications when they share other common constants.
        /// </summary>
        public static readonly string AdministratorAppName = @"Administrator";

		/// <summary>
		/// Name of the event log (included in configuration program where it is not otherwise necessary to reference this program).
		/// </summary>
		public static readonly string EventLogName = @"Transact Service Log";

        /// <summary>
        /// The product name usually consisting of the company name and the product base name.
        /// </summary>
        public static readonly string ProductName = CompanyName + @" " + ProductBaseName;

        /// <summary>
        /// The product name usually consisting of the company name, the product base name and the version.
        /// </summary>
        public static readonly string ProductNameFull = ProductName + @" " + VersionName;

        /// <summary>
        /// The installer caption.
        /// </summary>
        public static readonly string InstallerCaption = ProductNameFull + @" Installation";

        /// <summary>
        /// The administrator caption.
        /// </summary>
        public static readonly string AdminstratorCaption = ProductNameFull + @" " + AdministratorAppName;

        /// <summary>
        /// The tray application caption.
        /// </summary>
        public static readonly string TrayApplicationCaption = ProductNameFull + @" " + TrayAppName;

        /// <summary>
        /// The service display name usually consisting of the product name and th eword "Service".
        /// </summary>
        public static readonly string ServiceDisplayName = ProductName + " Service";

        /// <summary>
        /// The service description (Listens for transactions from cash registers, ATMs and similar sources, and stores such transactions in a database.)
        /// </summary>
        public static readonly string ServiceDescription = @"Listens for transactions from cash registers, ATMs and similar sources, and stores such transactions in a database.";

        /// <summary>
        /// The "simple" plugin view layout name (MeltaLio Transact + 2).
        /// </summary>
        public static readonly string PluginViewLayoutDisplayName = ProductBaseName + @" + 2";

        /// <summary>
        /// The plugin view item name (Transact).
        /// </summary>
        public static readonly string PluginViewItemDisplayName = ProductCoreName;

        /// <summary>
        /// The installer program filename which can be used for creating additional shortcuts (TransactPluginInstaller.exe).
        /// </summary>
        public static readonly string PluginInstallerFileName = @"TransactPluginInstaller.exe";

        /// <summary>
        /// The em-beded accept icon.
        /// </summary>
        public static readonly Icon AcceptIcon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Transact.Version.accept.ico"));

        /// <summary>
        /// The em-beded cancel icon.
        /// </summary>
        public static readonly Icon CancelIcon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Transact.Version.cancel.ico"));

        /// <summary>
        /// The em-beded computer icon.
        /// </summary>
        public static readonly Icon ComputerIcon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Transact.Version.computer.ico"));

        /// <summary>
        /// The em-beded provider icon.
        /// </summary>
        public static readonly Icon ProviderIcon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Transact.Version.provider.ico"));

        /// <summary>
        /// The em-beded source list icon.
        /// </summary>
        public static readonly Icon SourceListIcon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Transact.Version.sourcelist.ico"));

        /// <summary>
        /// The em-beded transact icon.
        /// </summary>
        public static readonly Icon TransactIcon = new Icon(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Transact.Version.transact.ico"));

        /// <summary>
        /// The em-beded server ok image.
        /// </summary>
        public static readonly Image ServerOKImage = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Transact.Version.ServerOK.gif"));

        /// <summary>
        /// The em-beded server error image.
        /// </summary>
        public static readonly Image ServerErrorImage = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Transact.Version.ServerError.gif"));

        /// <summary>
        /// The em-beded server warning image.
        /// </summary>
        public static readonly Image ServerWarningImage = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Transact.Version.ServerWarning.gif"));

        /// <summary>
        /// The em-beded server unknown image.
        /// </summary>
        public static readonly Image ServerUnknownImage = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Transact.Version.ServerUnknown.gif"));

        /// <summary>
        /// The em-beded source image.
        /// </summary>
        public static readonly Image SourceImage = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Transact.Version.Source.gif"));
        
        /// <summary>
        /// Showing or not showing a Splash Screen at startup is controlled by this constant.
        /// </summary>
        public static readonly bool ShowSplash = true;
        
        /// <summary>
        /// The em-beded regular splash screen image.
        /// </summary>
        public static readonly Bitmap SplashImage = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Transact.Version.splashscreen-xptransact.png"));

        /// <summary>
        /// The em-beded demo splash screen image.
        /// </summary>
        public static readonly Bitmap SplashImageDemo = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Transact.Version.splashscreen-xptransact-nfr.png"));

        /// <summary>
        /// The em-beded trial splash screen image.
        /// </summary>
        public static readonly Bitmap SplashImageTrial = new Bitmap(Assembly.GetExecutingAssembly().GetManifestResourceStream("VideoOS.Transact.Version.splashscreen-xptransact-trial.png"));
    }
}
