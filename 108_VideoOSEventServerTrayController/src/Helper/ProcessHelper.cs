using System.Diagnostics;
using System.IO;
using System.Linq;

namespace VideoOS.Event.Server.TrayController.Helper
{
    internal static class ProcessHelper
    {
        /// <summary>
        /// Whether another process of the given program (file name with or without ".exe") runs in
        /// this process's session, that is, for the same signed-in user.
        /// </summary>
        public static bool IsProcessRunningByCurrentUser(string processName)
        {
            using (var current = Process.GetCurrentProcess())
            {
                var others = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(processName));
                try
                {
                    return others.Any(p => p.Id != current.Id && p.SessionId == current.SessionId);
                }
                finally
                {
                    foreach (var process in others)
                    {
                        process.Dispose();
                    }
                }
            }
        }
    }
}
