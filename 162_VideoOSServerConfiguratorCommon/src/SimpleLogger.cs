/*
 * Appends UTC timestamped debug lines to DebugLog.txt under the common application data folder, in
 * a subfolder named after the OEM company name, and swallows every error.
 */
using System;
using System.IO;
using System.Diagnostics;

namespace VideoOS.ServerConfigurator.Common
{
    /// <summary>
    /// Logging to file in case of debugging
    /// </summary>
    public static class SimpleLogger
    {
        static bool insideLog = false;

        public static void Log(string where, string text)
        {
            // A call made while another is still running writes to Trace only, not to the file,
            // and clears the flag.
            if (insideLog)
            {
                Trace.WriteLine("SimpelLogger.Recursive call, " + where + " - " + text);
                insideLog = false;
                return;
            }
            insideLog = true;
            try
            {
                var folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                // Builds a new ApplicationResources on every call, so the resource file is read
                // and verified each time; if that throws, the catch below drops the line.
                var company = new ApplicationResources().CompanyName ?? "ExampleVendor";
                var product = "Server Configurator\\Logs";
                var filename = "DebugLog.txt";
                var fileAndPath = Path.Combine(folder, company, product, filename);

                string line = DateTime.UtcNow.ToString("o") + "  " + where + "  " + text;
                File.AppendAllLines(fileAndPath, new[] { line });
            }
            catch
            {
                // No priority for this part..
            }
            insideLog = false;
        }
    }
}
