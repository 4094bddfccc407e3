/*
 * Starts the IIS web service (W3SVC) if it is stopped, then starts the site named on the command
 * line, polling once a second for up to 30 seconds for each. Failures are shown in an installer
 * message box and reported through the exit code: -1 for a wrong argument count, -2 for service
 * problems, -3 or -4 for site start errors, and 0 otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using Microsoft.Web.Administration;
using Application = System.Windows.Forms.Application;
using System.ComponentModel;
using System.ServiceProcess;
using System.Threading;
using VideoOS.Installer.Common;

namespace VideoOS.Installer.StartIIS7
{
    /// <summary>
    /// Starts IIS7 and the web site given on the command line
    /// </summary>
    static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // The single argument is the site name; with zero or several arguments nothing is
            // started and -1 is returned.
            if (args.Length == 1)
            {
                ServiceController sc;
                Site site;
                ServerManager serverManager;
                try
                {
                    sc = new ServiceController("W3SVC");

                    // Only a Stopped service is started; any other status goes straight on to the
                    // site step without waiting.
                    if (sc.Status == ServiceControllerStatus.Stopped)
                    {
                        sc.Start();
                        // Up to 30 one-second waits; Refresh is needed because ServiceController
                        // caches Status until it is called.
                        int tryToStart = 30;
                        do
                        {
                            Thread.Sleep(1000);
                            tryToStart--;
                            sc.Refresh();
                        } while (sc.Status != ServiceControllerStatus.Running && tryToStart > 0);
                        // After about 30 seconds without reaching Running, -2 is returned with no
                        // message shown.
                        if (sc.Status != ServiceControllerStatus.Running)
                        {
                            return -2;
                        }
                    }
                }
                catch (Win32Exception ex)
                {
                    MessageHelper.ShowInstallerMessageBox(Properties.Resources.StartIIS7_ErrorOccurred,
                    String.Format("{0}", ex.Message, CultureInfo.CurrentUICulture),
                    InstallerMessageBoxIcon.Error);
                    return -2;
                }
                catch (Exception ex)
                {
                    MessageHelper.ShowInstallerMessageBox(Properties.Resources.StartIIS7_ErrorOccurred,
                    String.Format("{0}", ex.Message, CultureInfo.CurrentUICulture),
                    InstallerMessageBoxIcon.Error);
                    return -2;
                }

                serverManager = new ServerManager();
                site = serverManager.Sites[args[0]];
                if (site.State == ObjectState.Stopped)
                {
                    try
                    {
                        // ServerAutoStart makes IIS start this site automatically when the server
                        // starts.
                        site.ServerAutoStart = true;
                        site.Start();
                        // The loop exits once the site reports Started or after 30 one-second
                        // waits, and execution then continues to return 0.
                        int tryToStart = 30;
                        do
                        {
                            Thread.Sleep(1000);
                            tryToStart--;
                        } while (site.State != ObjectState.Started && tryToStart > 0);
                    }
                    catch (ServerManagerException ex)
                    {
                        // IIS configuration errors return -3, while any other exception returns
                        // -4, so callers can tell them apart.
                        MessageHelper.ShowInstallerMessageBox(Properties.Resources.StartIIS7_ErrorOccurred,
                        String.Format("{0}", ex.Message, CultureInfo.CurrentUICulture),
                        InstallerMessageBoxIcon.Error);
                        return -3;
                    }
                    catch (Exception ex)
                    {
                        MessageHelper.ShowInstallerMessageBox(Properties.Resources.StartIIS7_ErrorOccurred,
                        String.Format("{0}", ex.Message, CultureInfo.CurrentUICulture),
                        InstallerMessageBoxIcon.Error);
                        return -4;
                    }
                }
                return 0;
            }
            return -1;
        }
    }
}
