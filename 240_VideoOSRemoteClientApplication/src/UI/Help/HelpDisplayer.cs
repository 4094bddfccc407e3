/*
 * Opens a help URI in the user's default browser. FindDefaultBrowser finds the browser executable
 * from the registry associations for the URI's scheme and falls back to FindExecutable on the
 * URI's local path. DisplayHtmlHelp then either starts that executable with the URI as its
 * argument or, when the found command contains "LaunchWinApp", passes the URL to a packaged app
 * through ShellExecute. A single shared instance is created lazily and exposed through Instance.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Text;
using VideoOS.Utilities.Help;

namespace VideoOS.RemoteClient.Application.UI.Help
{
    public class HelpDisplayer : IHelpDisplayer
    {
        /// <summary>
        /// Lazy creates the single instance on first access, and the private constructor stops
        /// other code from creating more.
        /// </summary>
        public static readonly Lazy<IHelpDisplayer> Instance = new Lazy<IHelpDisplayer>(() =>  new HelpDisplayer());

        private HelpDisplayer(){}

        [DllImport("Shell32.dll", CallingConvention = CallingConvention.StdCall)]
        private static extern int ShellExecuteA(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd);

        [DllImport("Shell32.dll", CallingConvention = CallingConvention.StdCall)]
        static extern int FindExecutable(string forFile, string directory, StringBuilder result);

        private static string GetBrowserLocation(string htmlPath)
        {
            StringBuilder result = new StringBuilder(1024);
            int findExecuteResult = FindExecutable(htmlPath, null, result);
            // FindExecutable reports errors with values of 32 or less; in that case an empty
            // string is returned instead of a path.
            if (findExecuteResult > 32)
            {
                return result.ToString();
            }
            return "";
        }

        private static string FindDefaultBrowser(Uri resourceUri)
        {
            object o;
            string command = null;
            string progidPath = string.Empty;
            const string commandPath = @"SOFTWARE\Classes\{0}\shell\open\command";

            // Lookup order: the user's chosen ProgID for this scheme (or the scheme name if there
            // is none), then that ProgID's open command under the current user's classes, the
            // local machine's classes and ClassesRoot, then ClassesRoot under the scheme, and
            // finally FindExecutable. Each later step runs only while command is still null.
            string schema = resourceUri.Scheme;
            using (var schemeAssociation = Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\" + schema + @"\UserChoice"))
            {
                if (schemeAssociation != null && (o= schemeAssociation.GetValue("Progid")) != null)
                {
                    progidPath = o as string;
                }
                else
                {
                    progidPath = schema;
                }
            }

            using (var key = Registry.CurrentUser.OpenSubKey(string.Format(commandPath, progidPath)))
            {
                if (key != null && (o = key.GetValue(null)) != null)
                {
                    command = o as string;
                }
            }
            if (command == null)
            {

                using (var key = Registry.LocalMachine.OpenSubKey(string.Format(commandPath, progidPath)))
                {
                    if (key != null && (o = key.GetValue(null)) != null)
                    {
                        command = o as string;
                    }
                }
            }

            if (command == null)
            {
                using (var key = Registry.ClassesRoot.OpenSubKey(progidPath + @"\shell\open\command"))
                {
                    if (key != null && (o = key.GetValue(null)) != null)
                    {
                        command = o as string;
                    }
                }
            }

            if (command == null)
            {
                using (var key = Registry.ClassesRoot.OpenSubKey(schema + @"\shell\open\command"))
                {
                    if (key != null && (o = key.GetValue(null)) != null)
                    {
                        command = o as string;
                    }
                }
            }

            if (command == null)
            {
                command = GetBrowserLocation(resourceUri.LocalPath);
            }

            // Registry commands often include quotes and arguments. Cutting after the last ".exe"
            // and trimming quotes turns "C:\B\b.exe" -url "%1" into C:\B\b.exe, while a command
            // that already ends in "exe" is left as it is.
            if(!String.IsNullOrEmpty(command)&& !command.EndsWith("exe", StringComparison.OrdinalIgnoreCase))
            {
                command = command.Substring(0, command.LastIndexOf(".exe", StringComparison.OrdinalIgnoreCase) + 4).Trim('"');
            }

            return command;
        }

        private static bool IsEdgeBrowser(string browserLocation)
        {
            // Receives the result of FindDefaultBrowser, which is never null because its last
            // fallback always returns a string.
            return browserLocation.Contains("LaunchWinApp");
        }

        private static void OpenUrlInEdgeBrowser(string url)
        {
            // Starts the packaged app by its shell:Appsfolder id with the URL as the parameter;
            // the return value is not checked.
            ShellExecuteA(IntPtr.Zero, "open", @"shell:Appsfolder\Microsoft.MicrosoftEdge_8wekyb3d8bbwe!MicrosoftEdge", url, null, 10);
        }

        public void DisplayHtmlHelp(bool isOnline, Uri uri)
        {
            string browserLocation = FindDefaultBrowser(uri);

            if (IsEdgeBrowser(browserLocation))
            {
                OpenUrlInEdgeBrowser(uri.AbsoluteUri);
                return;
            }

            // UseShellExecute follows isOnline. An empty browser location makes Process.Start
            // throw, and that exception goes to the caller.
            var start = new ProcessStartInfo
            {
                FileName = browserLocation,
                Arguments = uri.AbsoluteUri,
                UseShellExecute = isOnline
            };
            Process.Start(start);
        }
    }
}
