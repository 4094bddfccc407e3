/*
 * Registers download components, download systems and pages with a configuration manager, driven
 * by command-line verbs. Main first fetches the manager interface from a factory, preferring the
 * 1.1 version and falling back to 1.0. It then walks the arguments, and each verb consumes its own
 * operands. Most verbs start an operation on the manager and then confirm it by passing the
 * returned command id to ActionDone. When no verb is given, a component is installed from an XML
 * arguments file, handed to an installed copy of the register program if the registry points to
 * one. Failures print a message and set exit code 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SSCM.Interface;
using SSCM.Interface.Retriever;
using System.Reflection;
using System.Resources;
using System.Xml;
using System.IO;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Diagnostics;
using System.Globalization;
using SSCMPluginInstallHelper;
using DownloadManager;

namespace SSCMRegister
{
    /// <summary>
    /// All state is static and shared by the verb handlers: the arguments file path, the manager
    /// interface and the resource manager are set in Main before any handler runs.
    /// </summary>
    static class Program
    {
        /// <summary>
        /// Replaced by the operand of -i; when no verb runs and -i was not given, it is resolved
        /// against the program's startup folder.
        /// </summary>
        static string argsfile = "args.xml"; //Default argumentsfile
        /// <summary>
        /// Stays null when neither factory call returns an interface or retrieval throws;
        /// InstallComponent then takes the plugin-only path, and UnInstallSystem does nothing.
        /// </summary>
        static ISSCM_1_0 sscmInterface = null;    // The interface to the Super System Config Manager
        /// <summary>
        /// Supplies the application name passed to the factory and the InternalError format string
        /// used in error output.
        /// </summary>
        static ResourceManager rm = null;    // Resources

        // Entrypoint, Read the arguments...
        [STAThread]
        static internal void Main(string[] args)
        {
            // The resource base name is the executing assembly's simple name plus ".Resource", so
            // an assembly named X reads the embedded resource X.Resource.
            Assembly a = Assembly.GetExecutingAssembly();
            // retrieve the assembly name
            String s = a.GetName().Name;
            // create resource manager
            rm = new ResourceManager(s + ".Resource", a);  

            // Any exception from retrieval is swallowed so that verbs which do not need the
            // manager can still run.
            try
            {
                // The 1.1 interface is tried first because later code tests for ISSCM_1_1 to
                // choose the richer overloads for pages, system ids and version labels.
                sscmInterface = Factory.Retrieve11Interface(rm.GetString("ApplicationName"));
                if (sscmInterface == null)
                {
                    sscmInterface = Factory.Retrieve10Interface(rm.GetString("ApplicationName"));
                }
            }
            catch
            {
            }
 
            // Any exception from a verb handler, such as a missing file or a null key, lands in
            // the catch below, which prints the message and stack trace and sets exit code 1.
            try
            {
                // i is the cursor into args and each case advances it past its own operands; count
                // records how many verbs ran, so that the default install only runs when there
                // were none.
                int i = 0;
                int count = 0;
                while (i < args.Length)
                {
                    // Post-increment leaves i on the first operand of the verb; words that match
                    // no case are skipped without effect.
                    string s2 = args[i++];
                    switch (s2)
                    {
                        // Sets the XML file read by installcomponent; because verbs run in order,
                        // "-i path installcomponent" works, while -i placed after installcomponent
                        // does not affect it.
                        case "-i":
                            {
                                // ShowHelp only prints and sets the exit code, so the operand read
                                // that follows still runs.
                                if (i >= args.Length)
                                {
                                    ShowHelp();
                                }
                                argsfile = args[i++];
                                break;
                            }
                        // Starts a suppression and writes the returned command id to the file
                        // named by the next argument, so that a later stopsuppress run can finish
                        // the same command.
                        case "startsuppress":
                            {
                                count++;
                                if (i >= args.Length)
                                {
                                    ShowHelp();
                                }
                                ISSCMResult1_0 ret = sscmInterface.StartSuppress();
                                if (ret.Success)
                                {
                                    // FileMode.Create makes a new file or truncates an existing
                                    // one, so the file holds only this command id.
                                    using (FileStream f = new FileStream(args[i++], System.IO.FileMode.Create))
                                    {
                                        using (StreamWriter fil = new StreamWriter(f))
                                        {
                                            fil.WriteLine(ret.CommandId);
                                        }
                                    }
                                }
                                else
                                {
                                    Console.WriteLine(ret.ErrorDescription);
                                    Environment.ExitCode = 1;
                                }
                                break;
                            }
                        // Both spellings read the command id from the first line of the file
                        // written by startsuppress and confirm it, passing "silent" or "ok" as the
                        // outcome.
                        case "stopsuppresssilent":
                        case "stopsuppress":
                            {
                                count++;
                                if (i >= args.Length)
                                {
                                    ShowHelp();
                                }
                                string filename = args[i++];
                                // FileMode.Open throws if the file does not exist; the outer catch
                                // then reports it.
                                using (FileStream f = new FileStream(filename, System.IO.FileMode.Open))
                                {
                                    using (StreamReader fil = new StreamReader(f))
                                    {
                                        ISSCMResult1_0 ret = sscmInterface.ActionDone(fil.ReadLine(), s2 == "stopsuppresssilent" ? "silent" : "ok");
                                        if (!ret.Success)
                                        {
                                            Console.WriteLine(ret.ErrorDescription);
                                            Environment.ExitCode = 1;
                                        }

                                    }
                                }
                                // The using blocks have closed the file by this point, so it can
                                // be deleted; it is deleted whether or not ActionDone succeeded.
                                System.IO.File.Delete(filename);
                                break;
                            }
                        // Takes no operands and reads its parameters from argsfile as it stands
                        // when this verb is reached.
                        case "installcomponent":
                            {
                                count++;
                                InstallComponent();
                                break;
                            }
                        // Takes four operands in order: installer path, group name, version and
                        // language.
                        case "removecomponent":
                            {
                                count++;
                                // i + 3 >= args.Length means fewer than four operands remain; for
                                // example, args of length 5 with i = 1 gives 4 >= 5, which is
                                // false, so all four are present.
                                if (i + 3 >= args.Length)
                                {
                                    ShowHelp();
                                }
                                RemoveComponent(args[i], args[i + 1], args[i + 2], args[i + 3]);
                                i = i + 4;
                                break; 
                            }
                        // Takes two operands: the plugin id and the plugin name.
                        case "uninstallcomponent":
                            {
                                count++;
                                if (i + 1 >= args.Length)
                                {
                                    ShowHelp();
                                }
                                UnInstallComponent(args[i], args[i + 1]);
                                i = i + 2;
                                break;
                            }
                        // The nested switch tests the total argument count rather than the
                        // remaining count, so the verb must come first: 4 arguments mean path, id
                        // and name, and 3 mean path and name with an empty id. Any other count
                        // does nothing.
                        case "installsystem":
                            {
                                count++;
                                if (i + 1 >= args.Length)
                                {
                                    ShowHelp();
                                }

                                // Empty unless another installed copy of the register program
                                // exists; if it does, the command is forwarded to that copy with
                                // quoted operands.
                                string sscmPath = FindInstalledSSCM();
                                switch (args.Length)
                                {
                                    case 4:
                                        if (sscmPath != string.Empty)
                                        {
                                            ProcessStartInfo startInfo = new ProcessStartInfo(sscmPath, string.Format("installsystem \"{0}\" \"{1}\" \"{2}\"", args[i], args[i + 1], args[i + 2]));
                                            // The started process is not waited on, so this run
                                            // ends without its result or exit code.
                                            Process.Start(startInfo);
                                        }
                                        else
                                        {
                                            InstallSystem(args[i], args[i + 1], args[i + 2]);
                                        }
                                        break;
                                    case 3:
                                        {
                                            string name = string.Empty;
                                            if (sscmPath != string.Empty)
                                            {
                                                // An empty string fills the id slot, so the other
                                                // copy receives the four-argument form.
                                                ProcessStartInfo startInfo = new ProcessStartInfo(sscmPath, string.Format("installsystem \"{0}\" \"{1}\" \"{2}\"", args[i], "", args[i + 1]));
                                                Process.Start(startInfo);
                                            }
                                            else
                                            {
                                                InstallSystem(args[i], name, args[i + 1]);
                                            }
                                        }
                                        break; 
                                }

                                // Adding the full argument count moves the cursor past the end, so
                                // no arguments after installsystem are parsed.
                                i = i + args.Length;
                                break;
                            }
                        // Takes one operand, the name of the system to remove.
                        case "uninstallsystem":
                            {
                                count++;
                                if (i >= args.Length)
                                {
                                    ShowHelp();
                                }
                                UnInstallSystem(args[i++]);
                                break;
                            }

                        // Takes five operands: system name, system id, page name, file name
                        // pattern and download page path.
                        case "installpage":
                            {
                                count++;
                                if (i + 4 >= args.Length)
                                {
                                    ShowHelp();
                                }
                                InstallPage(args[i], args[i + 1], args[i + 2], args[i + 3], args[i+4]);
                                i = i + 5;
                                break;
                            }
                        // Takes two operands: the system name and the page name.
                        case "uninstallpage":
                            {
                                count++;
                                if (i + 1 >= args.Length)
                                {
                                    ShowHelp();
                                }
                                UnInstallPage(args[i], args[i + 1]);
                                i = i + 2;
                                break;
                            }                            

                    }
                }
                // Runs the default install when no verb ran, for example with no arguments, with
                // only -i, or with only unrecognized words.
                if (count == 0)
                {
                    count++;
                    // Only the default relative name is resolved against the startup folder; a
                    // path given with -i, even one spelled "args.xml", is used as given.
                    if (argsfile == "args.xml" && Array.IndexOf(args, "-i") < 0)
                    {
                        argsfile = Path.Combine(System.Windows.Forms.Application.StartupPath, argsfile);
                    }

                    try
                    {
                        // Tries the native registry view first and then the 32-bit view under
                        // Wow6432Node.
                        RegistryKey k = Registry.LocalMachine.OpenSubKey(@"Software\VideoOS\SSCM");
                        if (k == null)
                        {
                            k = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\VideoOS\SSCM");
                        }
                        // If neither key exists, k is null and this line throws, so the catch
                        // installs in-process; InstalledPath is joined without a separator, so
                        // "C:\SSCM\" yields "C:\SSCM\SSCMRegister.exe".
                        string InstalledPath = (string)k.GetValue("InstalledPath");
                        string command = InstalledPath + "SSCMRegister.exe";
                        string currentPath = System.Windows.Forms.Application.StartupPath;
                        if (System.IO.File.Exists(command))
                        {
                            // The installed copy gets the args.xml in this program's own folder
                            // and is waited on; it receives the installcomponent verb, so its
                            // count is not zero and it does not relaunch again.
                            Process p = System.Diagnostics.Process.Start(command, string.Format("-i \"{0}\\args.xml\" installcomponent", currentPath));
                            p.WaitForExit();
                        }
                        else
                        {
                            InstallComponent();
                        }
                    }
                    catch
                    {
                        // Any registry or process-start failure falls back to installing with this
                        // process.
                        InstallComponent();
                    }
                }
            }
            catch (Exception ex)
            {
                // InternalError is a format string whose {0} receives the exception message.
                Console.WriteLine(string.Format(rm.GetString("InternalError"), ex.Message));
                Console.WriteLine(ex.StackTrace);
                Environment.ExitCode = 1;
            }
        }

        /// <summary>
        /// Returns the full path of the register program named in the registry's InstalledPath, or
        /// an empty string when the key or the file is missing or when that path is this running
        /// executable.
        /// </summary>
        static private string FindInstalledSSCM()
        {
            try
            {
                RegistryKey k = Registry.LocalMachine.OpenSubKey(@"Software\VideoOS\SSCM");
                if (k == null)
                {
                    k = Registry.LocalMachine.OpenSubKey(@"Software\Wow6432Node\VideoOS\SSCM");
                }

                string InstalledPath = (string)k.GetValue("InstalledPath");
                string command = InstalledPath + "SSCMRegister.exe";

                string currentPath = System.Windows.Forms.Application.StartupPath;
                // The upper-cased comparison treats paths that differ only in letter case as the
                // same file, so the program never forwards installsystem to itself.
                if (((InstalledPath != null) && File.Exists(command))
                    && (command.ToUpper() != Process.GetCurrentProcess().MainModule.FileName.ToUpper()))
                {
                    return command;
                }
            }
            catch
            {
                return string.Empty;
            }
            return string.Empty;
        }


        /// <summary>
        /// Removes a component: it resolves the group name localized to the given language, appends
        /// platform text to the version according to the installer path, and asks the manager to
        /// remove it. A failed attempt is retried once.
        /// </summary>
        static void RemoveComponent(string installerPath, string groupName, string version, string language)
        {
            string groupstring = SSCMStringLibrary.SSCMStringLibrary.GetGroupStringSingle(groupName, language, new CultureInfo(language));

            // The upper-cased match accepts "x86" or "X86" anywhere in the path; a path containing
            // both markers gets both suffixes.
            if (installerPath.ToUpper().Contains("X86")) 
                version = version + " " + SSCMStringLibrary.SSCMStringLibrary.GetPlatformString("x86", new CultureInfo(language));

            if (installerPath.ToUpper().Contains("X64")) 
                version = version + " " + SSCMStringLibrary.SSCMStringLibrary.GetPlatformString("x64", new CultureInfo(language));
            
            ISSCMResult1_0 r = sscmInterface.StartRemoveElement( installerPath, groupstring, version, language);

            if (r.Success)
            {
                sscmInterface.ActionDone(r.CommandId, "ok");
            }
            else
            {
                // The retry appends the x86 platform text to the already suffixed version; for
                // example, version "2.0" with neither marker in the path becomes "2.0" plus the
                // x86 text. Only the second failure is printed.
                version = version + " " + SSCMStringLibrary.SSCMStringLibrary.GetPlatformString("x86", new CultureInfo(language));
                r = sscmInterface.StartRemoveElement(installerPath, groupstring, version, language);
                if (r.Success)
                {
                    sscmInterface.ActionDone(r.CommandId, "ok");
                    return;
                }


                Console.WriteLine(r.ErrorDescription);
                Environment.ExitCode = 1;
            }
        }

        /// <summary>
        /// With no manager interface this does nothing, and the exit code stays unchanged.
        /// </summary>
        static void UnInstallSystem(string Name)
        {
            if (sscmInterface != null)
            {
                ISSCMResult1_0 r = sscmInterface.StartRemoveSystem(Name);
                if (r.Success)
                {
                    sscmInterface.ActionDone(r.CommandId, "ok");
                }
                else
                {
                    Console.WriteLine(r.ErrorDescription);
                    Environment.ExitCode = 1;
                }
            }
        }

        /// <summary>
        /// Page removal exists only on the 1.1 interface; with a 1.0 interface, or none, the call
        /// does nothing and reports nothing.
        /// </summary>
        static void UnInstallPage(string SystemName, string Name)
        {
            if (sscmInterface is ISSCM_1_1)
            {
                ISSCMResult1_0 r = ((ISSCM_1_1)sscmInterface).StartRemovePage(SystemName, Name);
                if (r.Success)
                {
                    sscmInterface.ActionDone(r.CommandId, "ok");
                }
                else
                {
                    Console.WriteLine(r.ErrorDescription);
                    Environment.ExitCode = 1;
                }
            }
        }

        /// <summary>
        /// Builds a title for each culture, en-US always plus each subfolder of the startup folder
        /// whose name appears in OEMStrings.Languages, and then registers the page with the
        /// manager. Like page removal, it works only with the 1.1 interface.
        /// </summary>
        static void InstallPage(string SystemName, string SystemId, string Name, string FileName, string DownloadpagePath)
        {
            if (sscmInterface is ISSCM_1_1)
            {
                String CurrentPath = Application.StartupPath;
                DirectoryInfo InstallDirectory = new DirectoryInfo(CurrentPath);

                System.Collections.Generic.Dictionary<string, string> titles = new System.Collections.Generic.Dictionary<string, string>();
                
                String en_UsCultureStr = "en-US";
                titles.Add(en_UsCultureStr, SSCMStringLibrary.SSCMStringLibrary.GetPageHeaderString(SystemId, Name, en_UsCultureStr, new CultureInfo(en_UsCultureStr)));

                foreach (var xdir in InstallDirectory.GetDirectories("*", SearchOption.TopDirectoryOnly))
                {
                    // en-US is skipped because it was already added, and Dictionary.Add throws on
                    // a duplicate key.
                    if (xdir.Name != en_UsCultureStr)
                    {
                       
                        string cultureToTest = xdir.Name;

                        // Contains is a substring test on the space-separated list, so a folder
                        // named "de" also passes, as does "de-DE". CultureInfo then throws for
                        // names it cannot resolve, and that exception reaches Main's catch.
                        if (OEMStrings.Languages.Contains(cultureToTest))
                        {
                            titles.Add(cultureToTest, SSCMStringLibrary.SSCMStringLibrary.GetPageHeaderString(SystemId, Name, cultureToTest, new CultureInfo(cultureToTest)));
                        }
                    }
                }

                // The reserved names "Default" and "Admin" take their display names from the
                // resource; any other page name is shown as given.
                string pageName;
                if (Name == "Default")
                {
                    pageName = Resource.DefaultPageName;
                }
                else if (Name == "Admin")
                {
                    pageName = Resource.AdminPageName;
                }
                else
                {
                    pageName = Name;
                }

                ISSCMResult1_0 r = ((ISSCM_1_1)sscmInterface).StartAddPage(SystemName, Name, FileName, DownloadpagePath, titles, pageName);
                if (r.Success)
                {
                    sscmInterface.ActionDone(r.CommandId, "ok");
                }
                else
                {
                    Console.WriteLine(r.ErrorDescription);
                    Environment.ExitCode = 1;
                }
            }
        }

        /// <summary>
        /// Registers a download system, passing the id only through the 1.1 interface because the
        /// 1.0 call has no id parameter. Afterwards it adds the "Default" page even when
        /// registration failed.
        /// </summary>
        static void InstallSystem(String DownloadpagePath, String Id, String Name)
        {
            ISSCMResult1_0 r;
            if (sscmInterface is ISSCM_1_1)
            {
                r = ((ISSCM_1_1)sscmInterface).StartAddSystem(Id, DownloadpagePath, Name);
                
            }
            else
            {
                r = sscmInterface.StartAddSystem(DownloadpagePath, Name);
            }
            if (r.Success)
            {
                sscmInterface.ActionDone(r.CommandId, "ok");
            }
            else
            {
                Console.WriteLine(r.ErrorDescription);
                Environment.ExitCode = 1;
            }

            // The file name pattern is passed on unchanged.
            InstallPage(Name, Id, "Default", "default-{0}.htm", DownloadpagePath);
        }

        /// <summary>
        /// Removes a plugin through the install helper; the plugin's configuration file name is the
        /// name plus ".xml", so name "Cam" gives "Cam.xml".
        /// </summary>
        static void UnInstallComponent(String id, string name)
        {
            SSCMPluginInstallHelper.SSCMPluginInstallHelper.UnInstallPlugin(id, name, name+".xml");
        }


        /// <summary>
        /// Reads the install parameters from argsfile and then picks the full manager registration
        /// or, with no manager, the plugin-only install. A missing required node (group, product,
        /// language, version, referencedfile or sourcefiles) throws a NullReferenceException, which
        /// is reported below with exit code 1.
        /// </summary>
        static void InstallComponent()
        {
            //Read the XML file to install from.
            string argPages = "";
            string argGroup = "";
            string argProduct = "";
            string argLanguage = "";
            string argVersion = "";
            string argReferencedfile = "";
            string argSourcefiles = "";
            string argPlatform = "";
            string argPluginconfiguration = "";
            string argDisplayName = "";
            bool argShowWithAllLanguages = true;

            try
            {
                XmlDocument xmldoc = new XmlDocument();
                // A null resolver keeps Load from fetching external DTDs or entities referenced by
                // the file.
                xmldoc.XmlResolver = null;
                xmldoc.Load(argsfile);

                // If the downloadpage node is missing, the exception is swallowed and argPages
                // stays empty; only a present but empty node becomes "Default".
                try
                {
                    // Handle, if the downloadpage node is not available, setting default page
                    argPages = xmldoc.SelectSingleNode("args/downloadpage").InnerText;
                    if (argPages == string.Empty)
                    {
                        argPages = "Default";
                    }
                }
                catch
                {
                }

                argGroup = xmldoc.SelectSingleNode("args/group").InnerText;
                argProduct = xmldoc.SelectSingleNode("args/product").InnerText;
                argLanguage = xmldoc.SelectSingleNode("args/language").InnerText;
                argVersion = xmldoc.SelectSingleNode("args/version").InnerText;
                argReferencedfile = xmldoc.SelectSingleNode("args/referencedfile").InnerText;
                argSourcefiles = xmldoc.SelectSingleNode("args/sourcefiles").InnerText;
                // A missing platform node leaves argPlatform empty, and then no platform text is
                // added to versions.
                try
                {
                    argPlatform = xmldoc.SelectSingleNode("args/platform").InnerText;
                }
                catch
                {
                }

                XmlNode displaynameNode = xmldoc.SelectSingleNode("args/displayname");
                if (displaynameNode != null)
                {
                    argDisplayName = displaynameNode.InnerText;
                }

                XmlNode plugintxml = xmldoc.SelectSingleNode("args/pluginconfiguration");
                if (plugintxml != null)
                {
                    argPluginconfiguration = plugintxml.InnerText;
                }

                XmlNode showwithalllanguages = xmldoc.SelectSingleNode("args/showwithalllanguages");
                if (showwithalllanguages != null)
                {
                    // Boolean.Parse accepts "true" or "false" in any letter case; any other text
                    // throws and is reported by the catch below.
                    argShowWithAllLanguages = Boolean.Parse(showwithalllanguages.InnerText);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error handling argument xml: " + ex.Message);
                Environment.ExitCode = 1;
                return;
            }

            if (sscmInterface != null)
            {
                InstallComponentSSCMSystem(argPages, argGroup, argProduct, argLanguage, argVersion, argReferencedfile, argSourcefiles, argPluginconfiguration, argShowWithAllLanguages, argPlatform, argDisplayName);
            }
            else
            {
                // Without the manager, only a plugin configuration can be installed; otherwise the
                // run fails with exit code 1.
                if (argPluginconfiguration != string.Empty)
                {
                    InstallComponentSSCMLessSystem(argGroup, argProduct, argLanguage, argVersion, argReferencedfile, argSourcefiles, argPluginconfiguration);
                }
                else
                {
                    Console.WriteLine("Download Manager interface not found.");
                    Environment.ExitCode = 1;
                    return;
                }
            }
        }

        /// <summary>
        /// Does not stop parsing; it only prints the message and marks the run as failed.
        /// </summary>
        static void ShowHelp()
        {
            Console.WriteLine("Incorrect Parameters");
            Environment.ExitCode = 1;
        }

        /// <summary>
        /// Registers a component with the manager. It collects group, product, description and
        /// version labels per culture, adds fallback entries for en-US and the component's own
        /// language, and starts the add. Then it copies the source files into the folder the
        /// manager returns, and confirms the command with "ok", or with "cancel" if copying fails.
        /// </summary>
        static void InstallComponentSSCMSystem(string argPages, string argGroup, string argProduct, string argLanguage, string argVersion, string argReferencedfile, string argSourcefiles, string argPluginconfiguration, bool argShowWithAllLanguages, String argPlatform, String argDisplayName)
        {
            string installid = argGroup + argProduct + argLanguage + argVersion + argPlatform;
            //Fill up the language objects with labels
            Dictionary<String, String> groupLabels = new Dictionary<string, string>();
            Dictionary<String, String> productLabels = new Dictionary<string, string>();
            Dictionary<String, String> groupDescLabels = new Dictionary<string, string>();
            Dictionary<String, String> languageLabels = new Dictionary<string, string>();
            Dictionary<String, String> versionLabels = new Dictionary<string, string>();
            Dictionary<String, String> pluginLabels = new Dictionary<string, string>();

            CultureInfo ci = new CultureInfo(argLanguage);
            CultureInfo usci = new CultureInfo("en-US");

            // For example, version "3.1" with a platform gives "3.1" plus a space and the en-US
            // platform text; the 1.0 call below receives only the bare version.
            string fullVersion;
            if (argPlatform != "")
                fullVersion = argVersion + " " + SSCMStringLibrary.SSCMStringLibrary.GetPlatformString(argPlatform, usci);
            else
                fullVersion = argVersion;

            String groupStr = SSCMStringLibrary.SSCMStringLibrary.GetGroupStringSingle(argGroup, argLanguage, usci);
            String productStr = SSCMStringLibrary.SSCMStringLibrary.GetProductString(argGroup, argProduct, argLanguage, argDisplayName, usci);
            //Fill stuff for All languages supported
            string currentPath = System.Windows.Forms.Application.StartupPath;
            DirectoryInfo installDirectory = new DirectoryInfo(currentPath);

            // Each top-level subfolder of the startup folder is tried as a culture; CultureInfo
            // throws ArgumentException for an unknown name, and the catch below skips that folder.
            foreach (var xdir in installDirectory.GetDirectories("*", SearchOption.TopDirectoryOnly))
            {
                string cultureToTest = xdir.Name;

                try 
                {
                    CultureInfo ci2 = new CultureInfo(cultureToTest);

                    if (OEMStrings.Languages.Contains(cultureToTest))
                    {
                        SSCMStringLibrary.SSCMStringLibrary.GetGroupStringSingle(argGroup, cultureToTest, ci2);

                        groupLabels.Add(ci2.Name, SSCMStringLibrary.SSCMStringLibrary.GetGroupStringSingle(argGroup, cultureToTest, ci2));
                        // The product text uses the component's own language as its language
                        // argument but the folder's culture for formatting, unlike the group text,
                        // which uses the folder's name.
                        productLabels.Add(ci2.Name, SSCMStringLibrary.SSCMStringLibrary.GetProductString(argGroup, argProduct, argLanguage, argDisplayName, ci2));
                        groupDescLabels.Add(ci2.Name, SSCMStringLibrary.SSCMStringLibrary.GetGroupDescriptionString(argGroup, cultureToTest, ci2));
                        languageLabels.Add(ci2.Name, SSCMStringLibrary.SSCMStringLibrary.GetLocalizedLanguage(argGroup, argLanguage, ci2));

                        if (argPlatform != "")
                            versionLabels.Add(ci2.Name, argVersion + " " + SSCMStringLibrary.SSCMStringLibrary.GetPlatformString(argPlatform, ci2));
                        else
                            versionLabels.Add(ci2.Name, argVersion);
                    }
                }
                catch (System.ArgumentException ex)
                {
                }
            }

            // Dictionary.Add throws when a culture folder already supplied the key; the empty
            // catch absorbs that, and the statements after the failing one in this block do not
            // run.
            try
            {
                if (argLanguage != "en-US") 
                {
                    //group and product naming are in argLanguage, we need to fill up the fall-back language group and product label
                    groupLabels.Add(usci.Name, SSCMStringLibrary.SSCMStringLibrary.GetGroupStringSingle(argGroup, argLanguage, usci));
                    productLabels.Add(usci.Name, SSCMStringLibrary.SSCMStringLibrary.GetProductString(argGroup, argProduct, argLanguage, argDisplayName, usci));
                }

                groupDescLabels.Add(usci.Name, SSCMStringLibrary.SSCMStringLibrary.GetGroupDescriptionString(argGroup, "en-US", usci));
                

                //Args.xml product label override
                
                string productLabel = SSCMStringLibrary.SSCMStringLibrary.GetProductString(argGroup, argProduct, argLanguage, argDisplayName, ci);
                string groupLabel = SSCMStringLibrary.SSCMStringLibrary.GetGroupStringSingle(argGroup, argLanguage, ci);
                // Keys from folders are normalized culture names, while argLanguage is used as
                // written; the entry is added only when no folder already supplied it.
                if (!groupLabels.ContainsKey(argLanguage)) 
                {
                    groupLabels.Add(argLanguage, groupLabel);
                }
                if (!productLabels.ContainsKey(argLanguage))
                {
                    productLabels.Add(argLanguage, productLabel);
                }
            }
            catch
            {  
            }

            //For SSCM resources...
            ISSCMResult1_0 r;
            

            // Only the 1.1 call carries the download page, the platform-qualified version, the
            // version labels and the group descriptions; the 1.0 call receives null for its label
            // argument.
            if (sscmInterface is ISSCM_1_1)
            {
                r = ((ISSCM_1_1)sscmInterface).StartAddElement(argReferencedfile, "", productStr, argPages, groupStr, fullVersion, argLanguage, groupLabels, versionLabels, productLabels, groupDescLabels, argShowWithAllLanguages);
            }
            else
            {
                r = sscmInterface.StartAddElement(argReferencedfile, "", productStr, groupStr, argVersion, argLanguage, groupLabels, null, productLabels, argShowWithAllLanguages);
            }

            // A failure with an empty description returns quietly and leaves the exit code at 0; a
            // failure with a description is also shown in a message box.
            if (!r.Success)
            {
                if (r.ErrorDescription != "")
                {
                    Console.WriteLine(r.ErrorDescription);
                    System.Windows.Forms.MessageBox.Show(r.ErrorDescription, "Error");
                    Environment.ExitCode = 1;
                }
                return;
            }

            try
            {
                //Copy the files
                // Copy from the current directory, include subdirectories.
                DirectoryInfo dirInfo = new DirectoryInfo(argsfile);
                // Sources are resolved against the folder of the args file. When argsfile has no
                // folder part, GetDirectoryName returns an empty string and the source name is
                // taken relative to the current directory.
                string argsDirectory = Path.GetDirectoryName(argsfile);
                // The target folder is created first so that copying a single file has a place to
                // go.
                Directory.CreateDirectory(r.Path);

                String packageToInstall = Path.Combine(argsDirectory, argSourcefiles);
                // sourcefiles may name a single file, copied under the same name, or a folder
                // whose contents are copied recursively; for example, C:\pkg\args.xml with "bin"
                // copies everything under C:\pkg\bin into r.Path.
                if (File.Exists(packageToInstall))
                {
                    CopyFile(packageToInstall, Path.Combine(r.Path, argSourcefiles));
                }
                else
                {
                    CopyDirectory(packageToInstall, r.Path);
                }            
            }
            catch (Exception ex)
            {
                // Tell the Super System Config Manager to cancel the command.
                sscmInterface.ActionDone(r.CommandId, "cancel");

                Console.WriteLine(string.Format(rm.GetString("InternalError"), ex.Message));
                Environment.ExitCode = 1;
                return;
            }

            // The command is confirmed only after all files are in place, so a failed copy sends
            // "cancel" instead.
            ISSCMResult1_0 r2 = sscmInterface.ActionDone(r.CommandId, "ok");
            if (!r2.Success)
            {
                Console.WriteLine(r2.ErrorDescription);
                Environment.ExitCode = 1;
            }
        }

        /// <summary>
        /// Copies the contents of src into dst recursively, creating folders as needed and
        /// overwriting files that already exist.
        /// </summary>
        public static void CopyDirectory(string src, string dst)
        {
            if (!Directory.Exists(dst))
            {
                Directory.CreateDirectory(dst);
            }

            string[] fileAndDirEntries = Directory.GetFileSystemEntries(src);

            foreach (string fileAndDirPath in fileAndDirEntries)
            {
                if (Directory.Exists(fileAndDirPath))
                {
                    // Each subfolder keeps its own name under the destination, so the tree layout
                    // is preserved.
                    CopyDirectory
                        (fileAndDirPath, Path.Combine(dst, Path.GetFileName(fileAndDirPath)));
                }
                else
                {
                    CopyFile
                        (fileAndDirPath, Path.Combine(dst, Path.GetFileName(fileAndDirPath)));
                }
            }
        }

        /// <summary>
        /// Resets the attributes of an existing target to Normal first because File.Copy throws
        /// when overwriting a read-only file.
        /// </summary>
        public static void CopyFile(string src, string dst)
        {
            if (File.Exists(dst))
            {
                File.SetAttributes(dst, FileAttributes.Normal);
            }

            File.Copy(src, dst, true);
        }

        /// <summary>
        /// Installs a component without the manager. It builds a plugins document holding one
        /// plugin element, with an id attribute and name, subtitle, empty tooltip and path
        /// children, and hands it to the install helper with a configuration file named after the
        /// product.
        /// </summary>
        static void InstallComponentSSCMLessSystem(string argGroup, string argProduct, string argLanguage, string argVersion, string argReferencedfile, string argSourcefiles, string argPluginconfiguration)
        {
            if (argPluginconfiguration == "")
            {
                return;
            }

            // The id joins the fields with no separator and no platform; for example, group "G",
            // product "P", language "en-US" and version "1.0" give "GPen-US1.0".
            string installid = argGroup + argProduct + argLanguage + argVersion;

            XmlDocument xmldocument = new XmlDocument();
            XmlNode plugins = xmldocument.CreateElement("plugins");
            xmldocument.AppendChild(plugins);

            XmlNode plugin = xmldocument.CreateElement("plugin");
            plugins.AppendChild(plugin);

            XmlAttribute xmlattridid = xmldocument.CreateAttribute("id");
            xmlattridid.Value = installid;
            plugin.Attributes.Append(xmlattridid);

            //name
            XmlNode name = xmldocument.CreateElement("name");
            // The plugin's name is the group and the version separated by a space, for example "G
            // 1.0".
            name.InnerText = argGroup + " " + argVersion;
            plugin.AppendChild(name);

            //subtitle
            XmlNode subtitle = xmldocument.CreateElement("subtitle");
            subtitle.InnerText = argProduct;
            plugin.AppendChild(subtitle);

            //tooltip
            XmlNode tooltip = xmldocument.CreateElement("tooltip");
            plugin.AppendChild(tooltip);

            //path
            XmlNode path = xmldocument.CreateElement("path");
            path.InnerText = argReferencedfile;
            plugin.AppendChild(path);

            SSCMPluginInstallHelper.SSCMPluginInstallHelper.InstallPlugin(plugins, installid, argReferencedfile, argPluginconfiguration, argProduct, argProduct + ".xml");
        }
    }
}
