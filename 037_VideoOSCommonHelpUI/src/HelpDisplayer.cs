/*
 * Opens a help URI in the user's default Windows browser. FindDefaultBrowser walks a chain of
 * registry lookups keyed by the URI's scheme. If those find nothing, it asks the shell's
 * FindExecutable about the local path, then trims the command line found down to the executable
 * path. DisplayHtmlHelp hands the URL to Edge through ShellExecuteA when that path contains
 * "LaunchWinApp", and otherwise starts the executable with the absolute URI as its argument.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;

using Microsoft.Win32;

namespace VideoOS.Common.Help.UI
{
    public class HelpDisplayer : IHelpDisplayer
    {
        /// <summary>
        /// The constructor is private, so this lazily created instance, built on first access to
        /// Value, is the only one.
        /// </summary>
        public static readonly Lazy<IHelpDisplayer> Instance = new Lazy<IHelpDisplayer>(() => new HelpDisplayer());

        private HelpDisplayer()
        {
        }

        [DllImport("Shell32.dll")]
        private static extern int ShellExecuteA(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

        [DllImport("Shell32.dll")]
        private static extern int FindExecutable(string forFile, string directory, StringBuilder result);

        private static string GetBrowserLocation(string htmlPath)
        {
            var sb = new StringBuilder(1024);
            // FindExecutable reports success with a value above 32 and writes the associated
            // executable path into the 1024-character buffer. Otherwise an empty string is
            // returned, which skips the trimming step in the caller.
            if (FindExecutable(htmlPath, null, sb) > 32)
                return sb.ToString();

            return "";
        }

        private static string FindDefaultBrowser(Uri resourceUri)
        {
            object registryEntry;

            // get the current browser
            string strBrowser = null;
            string strBrowserGuid = string.Empty;
            string resourceScheme = resourceUri.Scheme;

            // The UserChoice Progid for the URI's scheme (for example "https" or "file") names the
            // user's chosen handler. If the key or value is absent, the scheme itself is used as
            // the class name.
            using (var userRoot = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Windows\\Shell\\Associations\\UrlAssociations\\" + resourceScheme + "\\UserChoice"))
            {
                if (userRoot != null)
                {
                    registryEntry = userRoot.GetValue("Progid");
                    if (registryEntry != null)
                        strBrowserGuid = registryEntry as string;
                    else // could not obtain the browser info, so use the last chance system default
                        strBrowserGuid = resourceScheme;
                }
                else // could not obtain the browser info, so use the last chance system default
                    strBrowserGuid = resourceScheme;
            }

            // The handler's open command is looked up under the user's classes first, then the
            // machine's, then the merged classes root. A non-string value becomes null through
            // "as", so the next source is tried.
            using (var userChoiceRoot = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Classes\\" + strBrowserGuid + "\\shell\\open\\command"))
            {
                if (userChoiceRoot != null)
                {
                    registryEntry = userChoiceRoot.GetValue(null);

                    if (registryEntry != null)
                        strBrowser = registryEntry as string;
                }
            }

            if (strBrowser == null)
            {
                using (var localMachineRoot = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Classes\\" + strBrowserGuid + "\\shell\\open\\command"))
                {
                    if (localMachineRoot != null)
                    {
                        registryEntry = localMachineRoot.GetValue(null);
                        if (registryEntry != null)
                            strBrowser = registryEntry as string;
                    }
                }
            }

            if (strBrowser == null)
            {
                using (var localMachineRoot = Registry.ClassesRoot.OpenSubKey(strBrowserGuid + "\\shell\\open\\command"))
                {
                    if (localMachineRoot != null)
                    {
                        registryEntry = localMachineRoot.GetValue(null);
                        if (registryEntry != null)
                            strBrowser = registryEntry as string;
                    }
                }
            }

            if (strBrowser == null)
            {
                // As the last registry attempt, the scheme's own open command is read.
                using (var localMachineRoot = Registry.ClassesRoot.OpenSubKey(resourceScheme + "\\shell\\open\\command"))
                {
                    if (localMachineRoot != null)
                    {
                        registryEntry = localMachineRoot.GetValue(null);
                        if (registryEntry != null)
                            strBrowser = registryEntry as string;
                    }
                }
            }

            if (strBrowser == null)
            {
                // Unable to find app association in registry using a combination of http and html scheme
                // Obtaining information from PathInfo, in case of local resource.
                strBrowser = GetBrowserLocation(resourceUri.LocalPath);
            }

            // Registry commands carry quotes and arguments, for example "C:\B\b.exe" --url "%1".
            // The text is cut just after the last ".exe" and the quotes are trimmed, leaving
            // C:\B\b.exe.
            if (!string.IsNullOrEmpty(strBrowser) && !strBrowser.EndsWith("exe", StringComparison.OrdinalIgnoreCase))
                strBrowser = strBrowser.Substring(0, strBrowser.LastIndexOf(".exe", StringComparison.OrdinalIgnoreCase) + 4).Trim('\"');

            return strBrowser;
        }

        private static bool IsEdgeBrowser(string browserLocation)
        {
            // The match is case-sensitive.
            return browserLocation.Contains("LaunchWinApp");
        }

        private static void OpenUrlInEdgeBrowser(string url)
        {
            const int SW_SHOWMAXIMIZED = 10;
            // Edge is started by its shell AppsFolder application id, with the URL as the
            // parameter and the window maximized.
            ShellExecuteA(IntPtr.Zero, "open", "shell:Appsfolder\\Microsoft.MicrosoftEdge_8wekyb3d8bbwe!MicrosoftEdge", url, null, SW_SHOWMAXIMIZED);
        }

        /// <summary>
        /// Displays the specified uri in the system's default browser.
        /// </summary>
        /// <param name="isOnline">Specify true if uri is a online URL or false for an offline uri.</param>
        /// <param name="uri">The uri.</param>
        public void DisplayHtmlHelp(bool isOnline, Uri uri)
        {
            var strBrowser = FindDefaultBrowser(uri);
            if (IsEdgeBrowser(strBrowser))
            {
                OpenUrlInEdgeBrowser(uri.AbsoluteUri);
                return;
            }
            
            // Any other browser runs as a process with the URI as its argument, and shell
            // execution is used only for online help.
            var process = new ProcessStartInfo
            {
                FileName = strBrowser,
                // uri.AbsoluteUri will not always work for non-crashed browsers to pick up location hash navigation update - browser will not load file if already exists.
                Arguments = uri.AbsoluteUri,
                UseShellExecute = isOnline
            };

            var ps = Process.Start(process);
        }
    }
}
