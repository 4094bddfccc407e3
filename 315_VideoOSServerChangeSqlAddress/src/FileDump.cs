using System;
using System.Globalization;
using System.IO;

namespace VideoOS.Server.ChangeSqlAddress
{
    /// <summary>
    /// The wizard's debug log when it is not written to the screen: one timestamped line a call,
    /// appended to ChangeSqlAddress.log in the temporary folder.
    /// </summary>
    internal static class FileDump
    {
        private static readonly string FileName = Path.Combine(Path.GetTempPath(), "ChangeSqlAddress.log");

        public static void WriteToFile(string method, string msg)
        {
            File.AppendAllText(FileName, string.Format(CultureInfo.InvariantCulture, "[{0:o}] {1}: {2}{3}", DateTime.Now, method, msg, Environment.NewLine));
        }
    }
}
