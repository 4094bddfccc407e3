/*
 * Declares the installer bootstrapper's command-line switches as public fields on one options
 * class, for the CommandLine library to fill by long switch name; no switch has a short name. Each
 * attribute carries the long name, a placeholder for the value and, for most switches, help text.
 * GetUsage is marked as the help option and builds its listing from these same attributes, showing
 * it in a MessageCommandLineHelp dialog instead of returning text. Switches declared without help
 * text stay usable but are left out of that listing.
 */
using CommandLine;
using CommandLine.Text;
using System.Collections.Generic;
using System.Text;

namespace VideoOS.Installer.Bootstrapper
{
    public class InstallerOptions
    {
        /// <summary>
        /// Every switch here passes null as the short name, so each one can only be given in its
        /// long form, such as --arguments.
        /// </summary>
        [Option(null, "arguments", "filename", HelpText = "- Sets the argument file in quiet mode")]
        public string ArgumentFile;

        [Option(null, "language", "lang", HelpText = "- Sets the language for the installer and product. e.g. \"en-US\" ")]
        public string LanguageId;

        [Option(null, "partner_id", "id", HelpText = "- Sets the partner ID. Used mostly for the Download Manager")]
        public string PartnerId;

        [Option(null, "idm_id", "id", HelpText = "- Sets the ID for the Internet Download Manager")]
        public string IDMId;

        [Option(null, "quiet", null, HelpText = "- Installs the software in quiet mode")]
        public bool IsQuiet;

        [Option(null, "help", null, HelpText = "- Shows this message")]
        public bool IsHelp;

        [Option(null, "debugmode", null, HelpText = "- Runs installer in debugmode without installing anything, just UI")]
        public bool IsDebugMode;

        [Option(null, "msilog", null, HelpText = "- Enables extended msi logging")]
        public bool IsMSILog;

        [Option(null, "logpath", "filepath", HelpText = "- Sets the path to the log file")]
        public string LogFile;

        /// <summary>
        /// This is an int rather than a bool, so it takes a value; if the switch is absent the
        /// field keeps its default of 0.
        /// </summary>
        [Option(null, "acceptstatistics", "0/1", HelpText = "- Enables the Customer Experience Improvement Program")]
        public int Acceptstatistics;

        [Option(null, "generateargsfile", "path", HelpText = "- Generates a file with the default arguments in the folder")]
        public string ArgumentsPath;

        [Option(null, "showconsole", null, HelpText = "- Enables console output in quiet mode.")]
        public bool ShowConsole;

        [Option(null, "license", "licensefile", HelpText = "- Sets the path to the license file")]
        public string LicensePath;

        [Option(null, "licensetype", "type", HelpText = "- Sets the license type")]
        public string LicenseType;

        [Option(null, "ss_registration", null, HelpText = "- Registers this installer on the download page")]
        public bool SS_Registration;

        /// <summary>
        /// Modify, uninstall, mode and continue have no help text, so GetUsage leaves them out of
        /// the help dialog.
        /// </summary>
        [Option(null, "modify", null)]
        public bool IsModify;

        [Option(null, "uninstall", null)]
        public bool IsUninstall;

        [Option(null, "mode", "name")]
        public string Mode;

        [Option(null, "continue", null)]
        public bool DoContinue;

        [Option(null, "extract", "path", HelpText = "- Extracts the installer files in the specified path or to the default directory if no path is specified")]
        public string Extract;

        [Option(null, "hardwaremanufacturermode", null, HelpText = "- Runs the installer in hardware manufacturer mode for preparing Windows images")]
        public bool HardwareManufacturerMode;

        [Option(null, "manufacturerinfopath", "path", HelpText = "- Sets the path to the hardware manufacturer information XML file")]
        public string ManufacturerInfoPath;

        [Option(null, "finalizemode", null, HelpText = "- Runs the installer in finalize mode by end users")]
        public bool FinalizeMode;

        /// <summary>
        /// Like the other switches below that have no help text, this one works when parsed but is
        /// not listed in the help dialog.
        /// </summary>
        [Option(null, "extractMSIs", "path")]
        public string ExtractMSIPath;

        [Option(null, "showlangpage", null)]
        public bool ShowLangPage;

        [Option(null, "exeDir", null)]
        public string ExecutableLocation;

        [Option(null, "donotpreparefinalize", null, HelpText = "- In quiet mode, do not initiate finalize mode when hardware manufacture mode ends")]
        public bool DoNotPrepareFinalize;

        [Option(null, "donotremoveinstalllog", null, HelpText = "- In quiet mode, do not delete installation log files when hardware manufacture mode ends")]
        public bool DoNotRemoveInstallLog;

        [Option(null, "MANAGEMENTSERVERURI", null)]
        public string ManagementServerUri;

        /// <summary>
        /// The value is split on ':' into a list of strings, so --parameters=a:b yields two
        /// entries, "a" and "b".
        /// </summary>
        [OptionList(null, "parameters", null, ':', HelpText = "- Sets list of parameters for silent mode separated by ':'. Use '[' and ']' to enclose values that contains ':'. To ex. [http://localhost]")]
        public IList<string> Parameters;

        [Option(null, "rebootOnPackageId", "packageId")]
        public string RebootOnPackageId;

        [Option(null, "skipmsfailoverinstall", null)]
        public bool SkipMsFailoverInstall;

        [Option(null, "password", "value", HelpText = "- Sets the system configuration password")]
        public string SystemPassword;

        // parameter is dummy - not used - not visible in the help
        [Option(null, "en-US", null)]
        public bool ignored;

        [HelpOption(HelpText = "Display this help screen.")]
        public void GetUsage()
        {
            // This HelpText object is only used to enumerate the option attributes through
            // GetOptionList; the heading passed to it is never shown.
            var help = new HelpText("Installer 2.0");

            var brief = new StringBuilder("Installer 2.0 ");
            // The invariant culture keeps the formatting independent of the machine's locale; the
            // caption becomes the product line, a newline, then the sentence about switches.
            brief.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, "\n{0}", "This setup package accepts following command line switches:");

            var helpForm = new MessageCommandLineHelp();
            helpForm.SetCaption(brief.ToString());
            var options = help.GetOptionList(this);
            foreach (BaseOptionAttribute item in options)
            {
                // Options whose help text is null are skipped here, which is why the undocumented
                // switches stay hidden from the dialog.
                if (item.HelpText != null)
                {
                    string option;
                    // A switch that takes a value is shown with its placeholder, for example
                    // --language=<lang>, while a flag such as quiet is shown simply as --quiet.
                    if (item.ShortExample != null)
                    {
                        option = string.Format("--{0}=<{1}>", item.LongName, item.ShortExample);
                    }
                    else
                    {
                        option = string.Format("--{0}", item.LongName);
                    }
                    helpForm.AddLines(option, item.HelpText);
                }
            }
            // The dialog is shown only after every documented option has been added as a line.
            helpForm.ShowDialog();
        }
    }
}
