/*
 * Reads the command line, sets up logging, the console and the global installer settings, then
 * hands control to the installer manager. From there it extracts MSI files, runs a quiet install
 * or uninstall, or shows the interactive installer form. Arguments are normalised, parsed into
 * InstallerOptions, checked, and recorded in GlobalData.Settings as package parameters; the exit
 * code gathers failures and is logged at the end. The parent process is found through Windows
 * performance counters; it decides how console output is attached and its name is passed on as the
 * caller. SetLogFileSettings must run before LogManager.Init, and SetModeSettings before the
 * manufacturer check and preparation, because it can turn on DoContinue.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;
using VideoOS.Installer.CommandLine;
using VideoOS.Installer.Common;
using VideoOS.Installer.Interfaces;
using VideoOS.Installer.Logging;
using VideoOS.Installer.Manager;
using VideoOS.Installer.UI;
using System.Diagnostics;
using System.Text.RegularExpressions;
using VideoOS.Installer.Bootstrapper.Log;
using System.Security.Principal;
using System.Runtime.InteropServices;
using VideoOS.Installer.Sequencer.ErrorHandling;

namespace VideoOS.Installer.Bootstrapper
{
    /// <summary>
    /// Program class
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Shared for the whole run; Main gives it the inner log right after LogManager.Init, so it
        /// has a logger only from that point on.
        /// </summary>
        private static readonly BindingRedirector _bindRedirector = new BindingRedirector();

        /// <summary>
        /// Attaches this process to the console of the process with the given id; used so
        /// quiet-mode output appears in the cmd window that started the installer.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool AttachConsole(int dwProcessId);

        /// <summary>
        /// Detaches the process from its current console; called before allocating a new one and
        /// again at exit when a console was attached or created.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool FreeConsole();

        /// <summary>
        /// Creates a new console window for this process; used when the installer was not started
        /// from cmd.
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool AllocConsole();

        /// <summary>
        /// Sets the Win32 process error mode; called once at the end of Main with
        /// SEM_NOGPFAULTERRORBOX.
        /// </summary>
        [DllImport("kernel32.dll")]

        static extern ErrorModes SetErrorMode(ErrorModes uMode);

        /// <summary>
        /// Win32 SEM_ flag values for SetErrorMode; as a Flags enum they can be combined with
        /// bitwise OR.
        /// </summary>
        [Flags]
        public enum ErrorModes : uint
        {
            SYSTEM_DEFAULT = 0x0,
            SEM_FAILCRITICALERRORS = 0x0001,
            SEM_NOALIGNMENTFAULTEXCEPT = 0x0004,
            SEM_NOGPFAULTERRORBOX = 0x0002,
            SEM_NOOPENFILEERRORBOX = 0x8000
        }

        /// <summary>
        /// Main function
        /// </summary>
        /// <param name="args">The args.</param>
        [STAThread]
        static void Main(string[] args)
        {
            // Set only when AttachConsole or AllocConsole succeeds, so FreeConsole at the end runs
            // only when this run gained a console.
            bool didCreateConsole = false;
            try
            {
                var options = new InstallerOptions();
                ICommandLineParser parser = new CommandLineParser();

                //Workaround: For some reason if the arguments don't start with '-' they get swallowed
                for (int i = 0; i < args.Length; i++)
                {
                    // Prefixes "--" to any argument that does not start with '-', so "mode=SILENT"
                    // becomes "--mode=SILENT" while "-q" and "--help" stay unchanged; the
                    // rewritten values are also what gets logged later.
                    args[i] = Regex.Replace(args[i], @"^([^-].*)", "--${1}");
                    // Strips every double quote, so quoted values reach the parser without quote
                    // characters.
                    args[i] = args[i].Replace("\"", "");
                }

                // Parse success is kept in a flag rather than acted on at once; later checks can
                // only clear it, and a false value ends in the usage text with exit code 100.
                var commandLineArgumentOk = parser.ParseArguments(args, options);

                // SILENT mode means quiet mode for the console and language page choices below.
                if (options.Mode == "SILENT")
                {
                    options.IsQuiet = true;
                }

                // An interactive run without a language id shows the language page, preselecting
                // the current UI culture name such as "en-US"; quiet runs leave the id empty.
                if (string.IsNullOrEmpty(options.LanguageId) && !options.IsQuiet)
                {
                    options.ShowLangPage = true;
                    options.LanguageId = CultureInfo.CurrentUICulture.Name;
                }


                // Receives the parent of the parent process, which is the console host candidate
                // when the installer is started from a shell.
                Process consoleProcessId = null;
                // Initialize with empty list, so first settings added will not be overridden.
                GlobalData.Settings = new List<IPackageParameter>();
                // Parent can return null when the performance counters cannot resolve it;
                // callerProcess then stays empty, and it is neither logged nor given a value
                // beyond an empty string.
                var process = Parent(Process.GetCurrentProcess());
                string callerProcess = string.Empty;
                if (process != null)
                {
                    callerProcess = process.ProcessName;
                }

                // if quiet mode, the parent shell is windows, and then show console enabled -> redirect output to existing or new console
                if (options.IsQuiet && options.ShowConsole)
                {
                    if (process != null)
                    {
                        // The immediate parent is usually the launching shell, so its parent is
                        // checked to see whether the installer was started from cmd.
                        consoleProcessId = Parent(process); // takes the parent of the shell process

                        // With a cmd grandparent, output goes to that existing window; in any
                        // other case the inherited console is dropped and a fresh one is created.
                        if (consoleProcessId != null && consoleProcessId.ProcessName == "cmd")
                        {
                            didCreateConsole = Program.AttachConsole(consoleProcessId.Id);
                        }
                        else
                        {
                            FreeConsole();
                            didCreateConsole = AllocConsole();
                        }
                    }
                }
                else
                {
                    // Applies to every run that is not both quiet and console-enabled, including
                    // quiet runs without the console option.
                    VideoOS.Installer.Logging.ConsoleTraceListener.DisableConsoleLogging = true;  // If this is false then trace messages are written to console.
                }

                // SetModeSettings later appends a second "Installation Context" entry, so the list
                // holds two; for a modify run the second one is "install".
                if (options.IsUninstall)
                {
                    GlobalData.Settings.Add(new PackageParameter("Installation Context", "uninstall"));
                }
                else if (options.IsModify)
                {
                    GlobalData.Settings.Add(new PackageParameter("Installation Context", "modify"));
                }
                else
                {
                    GlobalData.Settings.Add(new PackageParameter("Installation Context", "install"));
                }

                //Set parameters
                if (GlobalData.OemHelper.CompanyName == null)
                {
                    Environment.ExitCode = 1;
                    return;
                }

                // Using &= means an invalid log folder marks the arguments as bad even when
                // parsing succeeded, which later leads to the usage text and exit code 100.
                commandLineArgumentOk &= SetLogFileSettings(options);
                // Logging works only after this call, so nothing before it is written to the log;
                // the bind redirector and argument logging depend on it.
                LogManager.Init();
                _bindRedirector.SetLogger(LogManager.InnerLog);
                // Logs each argument with any value that follows a key containing "password" (any
                // case) masked, e.g. "--SystemPassword=abc" is logged as "--SystemPassword=*". An
                // argument with no '=' after "password" is logged as is.
                for (int i = 0; i < args.Length; i++)
                    LogManager.Write(Regex.Replace(args[i], "(.*?password.*?=).*", "$1*", RegexOptions.IgnoreCase));

                // A valid arguments path writes the arguments file and ends the run with exit code
                // 50; an invalid one marks the arguments as bad so the usage text follows.
                if (options.ArgumentsPath != null)
                {
                    if (GenerateArgumentsFile(options))
                    {
                        Environment.ExitCode = 50;
                        return;
                    }

                    commandLineArgumentOk = false;
                }

                // Empty when no parent process could be found, in which case the line is skipped.
                if (!string.IsNullOrEmpty(callerProcess))
                {
                    LogManager.Write("Parent Process Name: " + callerProcess);
                }

                // SILENT mode also sets IsQuiet here, which was already applied before the console
                // and language page choices above.
                SetModeSettings(options);

                // Stops early if any earlier step has already set a nonzero exit code, logging
                // that code first.
                if (Environment.ExitCode != 0)
                {
                    LogManager.Write(string.Format("Exit code: {0}", Environment.ExitCode));
                    return;
                }

                // Help with valid arguments gives exit code 50; invalid arguments, with or without
                // help, give 100.
                if (options.IsHelp || !commandLineArgumentOk)
                {
                    options.GetUsage();
                    if (commandLineArgumentOk)
                    {
                        Environment.ExitCode = 50;
                    }
                    else
                    {
                        Environment.ExitCode = 100;
                    }
                    return; // Should not continue
                }

                // Hardware manufacturer mode and a manufacturer info path must be given together
                // or not at all; the check is skipped when DoContinue is set, which finalize mode
                // forces in SetModeSettings.
                if ((!options.DoContinue && options.HardwareManufacturerMode && string.IsNullOrEmpty(options.ManufacturerInfoPath))
                    || (!options.DoContinue && !options.HardwareManufacturerMode && !string.IsNullOrEmpty(options.ManufacturerInfoPath)))
                {
                    MessageBox.Show("The hardware manufacturer mode option should be used with the manufacturer info path option.\nSee help for more information.", "Error", MessageBoxButtons.OK,
                                    MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    Environment.ExitCode = 1;
                    return; // Should not continue
                }

                // Visual styles must be enabled before any window is created, so this comes before
                // the form and any dialogs shown during preparation.
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);

                // Everything below depends on a successful preparation; the branches are
                // exclusive: MSI extraction first, then quiet mode, otherwise the interactive
                // form.
                if (InstallerManager.Instance.PrepareInstallation(options.IsModify, options.IsUninstall, options.LanguageId, options.Acceptstatistics, options.PartnerId,
                    options.IsMSILog, options.IsDebugMode, options.IDMId, options.DoContinue, options.ShowLangPage, options.ExecutableLocation, options.ManufacturerInfoPath, callerProcess))
                {
                    if (options.ExtractMSIPath != null)
                    {
                        // An extraction path that is not an absolute local or UNC path makes
                        // ExtractMSIFiles return false and gives exit code 1.
                        if (!ExtractMSIFiles(options.ExtractMSIPath))
                        {
                            Environment.ExitCode = 1;
                        }
                    }
                    else if (options.IsQuiet)
                    {
                        // Quiet runs refuse to start while another installation is running and
                        // report this only in the log.
                        if (!InstallerManager.Instance.AnotherInstanceRunning())
                        {
                            if (options.HardwareManufacturerMode)
                            {
                                // These two flags take effect only together with hardware
                                // manufacturer mode; each sets a global value to "False" under the
                                // "Main()" source tag.
                                if (options.DoNotPrepareFinalize)
                                {
                                    GlobalData.SetValue("PREPAREFINALIZE", "False", "Main()");
                                }

                                if (options.DoNotRemoveInstallLog)
                                {
                                    GlobalData.SetValue("REMOVEINSTALLLOG", "False", "Main()");
                                }
                            }

                            // The quiet uninstall or install result is cast directly to the
                            // process exit code; installs also receive the command-line overrides
                            // from CreateArgsFromCmd.
                            Environment.ExitCode = (int)(options.IsUninstall
                                                    ? InstallerManager.Instance.RunUnInstallationInQuietMode()
                                                    : InstallerManager.Instance.RunInstallationInQuietMode(options.ArgumentFile, options.LicensePath,
                                                                                                           options.LicenseType, options.DoContinue,
                                                                                                           CreateArgsFromCmd(options)));
                        }
                        else
                        {
                            LogManager.Write("Another installation is already running. Wait until it is finished and run this installer again.");
                            Environment.ExitCode = 1;
                        }
                    }
                    else
                    {
                        // Blocks until the form closes; this branch does not set the exit code in
                        // the code here.
                        Application.Run(new InstallerForm(options.Acceptstatistics, options.SS_Registration, CreateArgsFromCmd(options)));
                    }
                }
                else
                {
                    Environment.ExitCode = 1;
                    LogManager.Write("Preparation phase failed.");
                }
            }
            catch (NotImplementedException)
            {
                MessageHelper.ShowInstallerMessageBox(Properties.Resources.MessageBox_NotImplementedCaption, Properties.Resources.MessageBox_NotImplementedText);
            }
            catch (ObjectDisposedException e)
            {
                LogManager.Write(e);
                Environment.ExitCode = 1;
            }
            catch (SecuritySchemeChangeDisallowedException e)
            {
                LogManager.Write(e.Message, TraceEventType.Error);
                Environment.ExitCode = 1;
            }
            catch (Exception e)
            {
                // Logging may itself throw, for example when the failure happened before
                // LogManager was ready, so a message box is the fallback.
                try
                {
                    LogManager.Write(e);
                }
                catch
                {
                    MessageHelper.ShowInstallerMessageBox("", e.Message, InstallerMessageBoxIcon.Error, InstallerMessageBoxButtons.OK);
                }

                Environment.ExitCode = 1;
            }

            // Runs after the try block ends normally or through a catch; the early return
            // statements inside the try skip this, the final exit code log and the console
            // release.
            SetErrorMode(ErrorModes.SEM_NOGPFAULTERRORBOX); // Avoid ".NET Runtime Optimization Service (32 bit) has stopped working"

            // With the early returns skipped, this line logs the exit code for every run that
            // reaches the end of Main.
            LogManager.Write(string.Format("Exit code: {0}", Environment.ExitCode.ToString()));

            if (didCreateConsole)
            {
                FreeConsole();
            }
        }

        /// <summary>
        /// Builds the setting overrides passed to the quiet install and to the form. Later keys
        /// overwrite earlier ones, so a "SYSTEMPASSWORD" pair in Parameters replaces the value from
        /// the system password option.
        /// </summary>
        private static Dictionary<string, string> CreateArgsFromCmd(InstallerOptions options)
        {
            var cmdArgs = new Dictionary<string, string>();
            if (!string.IsNullOrEmpty(options.ManagementServerUri) && !string.IsNullOrEmpty(options.ManagementServerUri))
            {
                cmdArgs["MANAGEMENTSERVERURI"] = options.ManagementServerUri;
            }

            if (!string.IsNullOrEmpty(options.SystemPassword))
            {
                cmdArgs["SYSTEMPASSWORD"] = options.SystemPassword;
            }

            if (options.Parameters != null && options.Parameters.Count > 0)
            {
                // Parameters are read as key, value, key, value after joining bracketed pieces.
                // For example ["KEY", "[a", "b]"] becomes ["KEY", "a:b"], which sets KEY to "a:b".
                var parameters = HandleTaggedParameterWithDelimiterCharacters(options.Parameters, "[", ':', "]");
                for (int i = 0; i < parameters.Count; i += 2)
                {
                    cmdArgs[parameters[i]] = parameters[i + 1];
                }
            }

            foreach (var arg in cmdArgs)
            {
                // Any key containing "password" in any case is logged with asterisks in place of
                // its value.
                if (arg.Key.IndexOf("PASSWORD", StringComparison.OrdinalIgnoreCase) >= 0)  // Don't log the password.
                {
                    LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Overwrite {0} from command line ******", arg.Key));
                }
                else
                {
                    LogManager.Write(string.Format(CultureInfo.InvariantCulture, "Overwrite {0} from command line {1}", arg.Key, arg.Value));
                }
            }

            return cmdArgs;
        }

        /// <summary>
        /// This method handles tagged parameters where the parameter may contain the separator character breaking the command line argument into
        /// several items.
        /// 
        /// The whole tagged parameter will be repared in one list parameter.
        /// Example: ArgA "[ ArgB : ArgC : ArgD ]" ArgE
        /// Will return list(ArgA "ArgB:ARCc:ArgD" ARgE)
        /// </summary>
        /// <param name="parameters">List of command line arguments</param>
        /// <param name="startTag">The start tag that tells what is the first part of the tagged argument</param>
        /// <param name="delimiter">The item delimiter</param>
        /// <param name="endTag">The end tag that tells wheat is the last part of the tagged argument</param>
        /// <returns>A new list with tagged arguments in one entry without the tags</returns>
        public static IList<string> HandleTaggedParameterWithDelimiterCharacters(IList<string> parameters, string startTag, char delimiter, string endTag)
        {
            // Walks the list once. A start tag collects every item up to the first later end tag,
            // joins them with the delimiter and drops the outer tag characters. Unmatched items
            // are copied unchanged.
            var result = new List<string>();
            int i = 0;
            // The loop stops one short of the end, and the final item is handled after it. With
            // ["A", "B"] the loop adds "A", then the check below adds "B".
            while (i < parameters.Count - 1)
            {
                // An item that both starts and ends with a tag, such as "[a]", is neither a start
                // nor an end tag and is copied with its brackets.
                if (IsStartTag(parameters[i], startTag, endTag))
                {
                    int endTagIndex = 0;
                    // A found end tag always lies at i + 1 or later, so any match is greater than
                    // zero and -1 means no match. A start tag without an end is then copied
                    // unchanged.
                    if ((endTagIndex = FindEndTag(parameters, i + 1, startTag, endTag)) > 0)
                    {
                        // Build the full parameter.
                        int sindex = i;
                        string taggedParameter = string.Empty;
                        for (int ix = sindex; ix < endTagIndex; ix++)
                        {
                            taggedParameter = taggedParameter + parameters[ix] + delimiter;
                        }

                        // Add last parameter without delimiter
                        taggedParameter = taggedParameter + parameters[endTagIndex];

                        result.Add(RemoveTags(taggedParameter));
                        // Resumes after the end tag, so the joined items are not added a second
                        // time.
                        i = endTagIndex;
                        i++;
                        continue;
                    }
                }
                result.Add(parameters[i]);
                i++;
            }

            // Adds the last item when the loop did not consume it; when a tagged group ended on
            // the last item, i already equals Count and nothing is added.
            if (i < parameters.Count)
            {
                result.Add(parameters[i]);
            }

            return result;
        }

        private static string RemoveTags(string taggedParameter)
        {
            // Removes exactly one character at each end, which matches the one-character "[" and
            // "]" tags used here: "[a:b]" becomes "a:b".
            return taggedParameter.Remove(taggedParameter.Length - 1, 1).Remove(0, 1);
        }

        private static int FindEndTag(IList<string> parameters, int startIx, string startTag, string endTag)
        {
            for (int i = startIx; i < parameters.Count; i++)
            {
                if (IsEndTag(parameters[i], startTag, endTag))
                {
                    return i;
                }
            }

            return -1;
        }

        private static bool IsStartTag(string parameter, string startTag, string endTag)
        {
            // Comparisons ignore case; requiring no end tag keeps self-closed items like "[a]"
            // from starting a group.
            return parameter.StartsWith(startTag, StringComparison.OrdinalIgnoreCase) && !parameter.EndsWith(endTag, StringComparison.OrdinalIgnoreCase);
        }

        private static bool IsEndTag(string parameter, string startTag, string endTag)
        {
            return !parameter.StartsWith(startTag, StringComparison.OrdinalIgnoreCase) && parameter.EndsWith(endTag, StringComparison.OrdinalIgnoreCase);
        }

        // Uses the process performance counters to find the parent (instead of parsing on commandline)
        private static string FindIndexedProcessName(int pid)
        {
            var processName = Process.GetProcessById(pid).ProcessName;
            var processesByName = Process.GetProcessesByName(processName);
            string processIndexdName = null;
            for (var index = 0; index < processesByName.Length; index++)
            {
                try
                {
                    processIndexdName = index == 0 ? processName : processName + "#" + index;
                    var processId = new PerformanceCounter("Process", "ID Process", processIndexdName);
                    if ((int)processId.NextValue() == pid)
                    {
                        return processIndexdName;
                    }
                }
                catch
                {
                }
            }
            return processIndexdName;
        }

        private static Process FindPidFromIndexedProcessName(string indexedProcessName)
        {
            // The "Creating Process ID" counter of the instance gives the parent's id. If that
            // process no longer exists, GetProcessById throws and the method returns null.
            var parentId = new PerformanceCounter("Process", "Creating Process ID", indexedProcessName);
            Process parent = null;
            try
            {
                parent = Process.GetProcessById((int)parentId.NextValue());
            }
            catch
            {
            }

            return parent;
        }

        /// <summary>
        /// Returns parent.
        /// </summary>
        /// <param name="process">process from which to get parent.</param>
        /// <returns>Parent process</returns>
        public static Process Parent(Process process)
        {
            // Can return null; Main checks the result before using it.
            return FindPidFromIndexedProcessName(FindIndexedProcessName(process.Id));
        }

        private static bool ExtractMSIFiles(string targetDir)
        {
            // If the target parameter contains a driver letter, the path is completed with a backslash
            if (Regex.IsMatch(targetDir, @"^[a-zA-Z]\:$"))
                targetDir += "\\";

            // The target path can be a local or UNC path
            var re = new Regex(@"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$");

            if (re.IsMatch(targetDir))
            {
                InstallerManager.Instance.ExtractMSIFiles(targetDir);
                return true;
            }
            return false;
        }

        private static bool GenerateArgumentsFile(InstallerOptions options)
        {
            // If the target parameter contains a driver letter, the path is completed with a backslash
            if (Regex.IsMatch(options.ArgumentsPath, @"^[a-zA-Z]\:$"))
                options.ArgumentsPath += "\\";

            // The target path can be a local or UNC path
            var re = new Regex(@"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$");

            // True only when the path passed the check and extraction was requested; Main then
            // ends the run with exit code 50.
            if (re.IsMatch(options.ArgumentsPath))
            {
                InstallerManager.Instance.ExtractArgumentsFile(options.ArgumentsPath);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Sets the mode settings.
        /// </summary>
        /// <param name="options">The options.</param>
        private static void SetModeSettings(InstallerOptions options)
        {
            // Repeats the SILENT check from Main so the QUIET-MODE entry below is added for SILENT
            // runs too.
            if ((options.Mode == "SILENT"))
            {
                options.IsQuiet = true;
            }

            // Main has already assigned a list before calling this, so in that flow existing
            // entries are kept and new ones appended.
            if (GlobalData.Settings == null)
            {
                GlobalData.Settings = new List<IPackageParameter>();
            }

            if (options.IsUninstall)
            {
                GlobalData.Settings.Add(new PackageParameter("Installation Context", "uninstall"));
            }
            else
            {
                GlobalData.Settings.Add(new PackageParameter("Installation Context", "install"));
            }

            if (options.IsDebugMode)
            {
                GlobalData.Settings.Add(new PackageParameter("DEBUG_MODE", "true"));
            }

            if (options.IsQuiet)
            {
                GlobalData.Settings.Add(new PackageParameter("QUIET-MODE", "true"));
            }

            if (options.HardwareManufacturerMode)
            {
                GlobalData.Settings.Add(new PackageParameter("HARDWARE-MANUFACTURER-MODE", "true"));
            }
            // Finalize mode also turns on DoContinue, which skips the manufacturer option check in
            // Main and is passed on to preparation and the quiet install.
            if (options.FinalizeMode)
            {
                GlobalData.Settings.Add(new PackageParameter("FINALIZE-MODE", "true"));
                options.DoContinue = true;
            }

            if (options.SkipMsFailoverInstall)
            {
                GlobalData.Settings.Add(new PackageParameter("SKIP_MS_FAILOVER_INSTALL", "true"));
            }

            if (!string.IsNullOrEmpty(options.RebootOnPackageId))
            {
                GlobalData.Settings.Add(new PackageParameter("REBOOTONPACKAGEID", options.RebootOnPackageId));
            }
        }

        /// <summary>
        /// Sets the log file settings.
        /// </summary>
        /// <param name="options">The options.</param>
        private static bool SetLogFileSettings(InstallerOptions options)
        {
            // Path.Combine returns the first command-line element as is when it is already
            // absolute; otherwise it is resolved against the current directory.
            LogManager.ApplicationPath = Path.Combine(Environment.CurrentDirectory, Environment.GetCommandLineArgs()[0]);
            LogManager.SetLogInstance(new InstallerLog());
            // The log goes to CommonApplicationData\<company name>\Installer, keeping only the
            // file name of the log instance's default name.
            var installerLogPath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                                                Path.Combine(GlobalData.OemHelper.CompanyName, "Installer")),
                                                Path.GetFileName(LogManager.GetLogFilename()));

            // Earlier logs in that folder are cleaned before the new file name is set.
            CleanupLogFiles(installerLogPath);

            LogManager.SetLogFilename(installerLogPath);

            // The LogFile option names a folder: a valid absolute or UNC path keeps the file name
            // but moves the log there, and an invalid path returns false.
            if (!string.IsNullOrEmpty(options.LogFile))
            {
                // The target path can be a local or UNC path
                var re = new Regex(@"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$");

                if (re.IsMatch(options.LogFile))
                {
                    LogManager.SetLogFilename(Path.Combine(options.LogFile, Path.GetFileName(LogManager.GetLogFilename())));
                }
                else
                {
                    return false; //We should cancel installation and exit with exitcode = 1
                }
            }
            return true;
        }

        // Removes passwords in the install log.
        private static void CleanupLogFiles(string installerLogPath)
        {
            var logFileNameNoExt = Path.GetFileNameWithoutExtension(installerLogPath);
            var logFileExt = Path.GetExtension(installerLogPath);
            string dateRegex = @"\d{4}-\d{2}-\d{2}";    // yyyy-MM-dd
            // Matches the log file name with an optional ".yyyy-MM-dd" part before the extension;
            // for "install.log" both "install.log" and "install.yyyy-MM-dd.log" with real digits
            // match.
            Regex logFileRegex = new Regex(string.Format(CultureInfo.InvariantCulture, "^{0}(\\.{1})?{2}$", Regex.Escape(logFileNameNoExt),  dateRegex, Regex.Escape(logFileExt)));

            /*
             * Match any log messages that try to log parameter succesfull. These logs are in the form:
             *    Parameter 'parameter_name' was [added with value|changed to] 'value' from '...'
             *    
             * The regex will be using named regex patterns using (?<name>pattern)
             *    more info: https://msdn.microsoft.com/en-us/library/bs2twtah(v=vs.110).aspx
             *    before: This pattern 'Parameter '(...).*PASSWORD'' + 'was (...) to.*' (non-gready, just 'added with' or 'changed to')
             *    pass: anything not starting with *, || 0 - 3 stars || 5 or more starts
             *    after: ''' + 'from .*' and may end with spaces, tabs and \n
             */
            var passwordRegex = new Regex(@"(?<before>Parameter '.*?PASSWORD.*?' was (added with value|changed to) ')(?<pass>.*[^*\n].*|[*]{0,3}|[*]{5,})(?<after>' from)");


            try
            {
                var dirInfo = new DirectoryInfo(Path.GetDirectoryName(installerLogPath));
                // Only files in the installer log folder whose names fit the pattern are read; a
                // missing folder raises DirectoryNotFoundException, an IOException, which ends
                // cleanup silently.
                foreach (var logFile in dirInfo.GetFiles().Where(f => logFileRegex.IsMatch(f.Name)))
                {
                    try
                    {
                        string log = File.ReadAllText(logFile.FullName);
                        // Files with nothing to mask are left untouched, so their timestamps and
                        // encoding are not changed.
                        if (passwordRegex.IsMatch(log))
                        {
                            string logResult = passwordRegex.Replace(log, (Match m) =>
                                {
                                    // Every matched value becomes exactly four asterisks, the same
                                    // form the pass group excludes, so a second cleanup finds
                                    // nothing to change.
                                    const int passMatchLength = 4;  // Only 4 asterisks are written in the log.

                                    return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}",
                                        m.Groups["before"].Value, new string('*', passMatchLength), m.Groups["after"].Value);
                                });
                            // The whole file is rewritten in the system default encoding; a
                            // failure on one file skips only that file.
                            File.WriteAllText(logFile.FullName, logResult, Encoding.Default);
                        }
                    }
                    catch (SecurityException)
                    {
                        // bad
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // skip
                    }
                    catch (IOException)
                    {
                        // ignore
                    }
                }
            }
            catch (SecurityException)
            {
                // Too bad, that's the best we can do
            }
            catch (IOException)
            {
                // ignore
            }
        }


    }

}
