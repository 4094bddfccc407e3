/*
 * Opens a help URI in a browser found from the current user's URL association. DisplayHtmlHelp
 * asks FindDefaultBrowser for an executable path. FindDefaultBrowser walks several registry
 * locations keyed by the URI scheme and finally falls back to the Shell32 FindExecutable lookup on
 * the URI's local path. If that path contains LaunchWinApp, the URL goes to ShellExecuteA with a
 * shell app path; otherwise the path is started as a process with the URI as its argument. The
 * constructor is private, so the only instance is created lazily through Instance.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Win32;

namespace VideoOS.Utilities.Help
{
    /// <summary>
    /// Displays the help in html
    /// version.</summary>
    public class HelpDisplayer : IHelpDisplayer
    {
        public static readonly Lazy<IHelpDisplayer> Instance =
            new Lazy<IHelpDisplayer>(() => new HelpDisplayer());

        [DllImport("Shell32.dll")]
        private static extern int ShellExecuteA(IntPtr hwnd, string lpOperation,
            string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

        [DllImport("Shell32.dll")]
        [return: MarshalAsAttribute(UnmanagedType.I4)]
        private static extern int FindExecutable(
            [InAttribute, MarshalAs(UnmanagedType.LPStr)]
            String forFile,
            [InAttribute, MarshalAs(UnmanagedType.LPStr)]
            String directory,
            [OutAttribute, MarshalAs(UnmanagedType.LPStr)]
            StringBuilder result);

        private HelpDisplayer()
        {
        }

        private static string GetBrowserLocation(string htmlPath)
        {
            string browserLocation = "";
            var result = new StringBuilder(1024);

            // FindExecutable reports success with a value above 32. Anything else leaves the
            // result empty rather than null, so FindDefaultBrowser never returns null.
            var i = FindExecutable(htmlPath, null, result);
            if (i > 32)
            {
                browserLocation = result.ToString();
                return browserLocation;
            }

            return browserLocation;
        }

        /// <summary>
        /// Tries these in order and keeps the first string value found: the current user's
        /// UserChoice ProgId for the scheme; the shell\open\command default value under that id in
        /// the current user's classes, then machine classes, then HKEY_CLASSES_ROOT; and finally
        /// the raw scheme under HKEY_CLASSES_ROOT.
        /// </summary>
        private static string FindDefaultBrowser(Uri resourceUri)
        {
            string browserLocation = null;
            var protocolId = string.Empty;
            var progId = resourceUri.Scheme;

            using (var userChoiceKey = Registry.CurrentUser.OpenSubKey(
                       $@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\{progId}\UserChoice"))
            {
                if (userChoiceKey?.GetValue("Progid") is string progIdValue)
                {
                    protocolId = progIdValue;
                }
                else
                {
                    // Without a UserChoice entry, the scheme itself, such as https, is used as the
                    // class name.
                    protocolId = progId;
                }
            }

            using (var pathKey = Registry.CurrentUser.OpenSubKey($@"SOFTWARE\Classes\{protocolId}\shell\open\command"))
            {
                var result = pathKey?.GetValue(null);
                if (result is string s)
                {
                    browserLocation = s;
                }
            }

            if (browserLocation == null)
            {
                using (var pathKey = Registry.LocalMachine.OpenSubKey($@"SOFTWARE\Classes\{protocolId}\shell\open\command"))
                {
                    var result = pathKey?.GetValue(null);
                    if (result is string s)
                    {
                        browserLocation = s;
                    }
                }
            }

            if (browserLocation == null)
            {
                using (var pathKey = Registry.ClassesRoot.OpenSubKey($@"{protocolId}\shell\open\command"))
                {
                    var result = pathKey?.GetValue(null);
                    if (result is string s)
                    {
                        browserLocation = s;
                    }
                }
            }

            if (browserLocation == null)
            {
                using (var pathKey = Registry.ClassesRoot.OpenSubKey($@"{progId}\shell\open\command"))
                {
                    var result = pathKey?.GetValue(null);
                    if (result is string s)
                    {
                        browserLocation = s;
                    }
                }
            }

            if (browserLocation == null)
            {
                browserLocation = GetBrowserLocation(resourceUri.LocalPath);
            }

            // Command values usually carry quotes and arguments. A value of "C:\Apps\b.exe" -url
            // %1 (with its quotes) is cut just after .exe, and the Trim removes the leading quote,
            // giving C:\Apps\b.exe.
            if (!string.IsNullOrEmpty(browserLocation) &&
                !browserLocation.EndsWith("exe", StringComparison.OrdinalIgnoreCase))
            {
                browserLocation =
                    browserLocation.Substring(0,
                        browserLocation.LastIndexOf(".exe", StringComparison.OrdinalIgnoreCase) + 4).Trim('\"');
            }


            return browserLocation;
        }

        private static bool IsEdgeBrowser(string browserLocation)
        {
            return browserLocation.Contains("LaunchWinApp");
        }

        private static void OpenUrlInEdgeBrowser(string url)
        {
            ShellExecuteA(IntPtr.Zero, "open",
                "shell:Appsfolder\\Microsoft.MicrosoftEdge_8wekyb3d8bbwe!MicrosoftEdge",
                url, null, 10);

        }

        public void DisplayHtmlHelp(bool isOnline, Uri uri)
        {
            string browserLocation = FindDefaultBrowser(uri);
            // Matched by substring on the resolved command path. This case is activated through
            // ShellExecuteA, with the URL as its parameter, rather than started directly.
            if (IsEdgeBrowser(browserLocation))
            {
                OpenUrlInEdgeBrowser(uri.AbsoluteUri);
            }
            else
            {
                // UseShellExecute follows isOnline, so online help starts through the shell while
                // offline help starts the executable directly.
                Process.Start(new ProcessStartInfo
                {
                    FileName = browserLocation,
                    Arguments = uri.AbsoluteUri,
                    UseShellExecute = isOnline
                });
            }
        }
    }
}
