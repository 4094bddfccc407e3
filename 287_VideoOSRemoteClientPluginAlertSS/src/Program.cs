/*
 * Starts the Windows Forms message loop on a single-threaded apartment thread and shows a FormSSCM
 * window until it closes.
 */
using System;
using System.Windows.Forms;

namespace VideoOS.RemoteClient.Plugin.Alert.SSCMInstaller
{
    internal static class Program
    {
        [STAThread]
        private static void Main()
        {
            Application.Run(new FormSSCM());
        }
    }
}
