// VideoOS.Diagnostics.Tools.Core stands in no part of the tree: what the diagnostics tool calls of
// it is written here, in its namespaces, from the tool's callers.
using System;
using System.Collections.Generic;
using VideoOS.Diagnostics.Tools.Core.Creators;
using VideoOS.Diagnostics.Tools.Core.Logger;
using VideoOS.Diagnostics.Tools.Core.Threading;

namespace VideoOS.Diagnostics.Tools.Core.Commandline
{
    /// <summary>
    /// A collection started from the command line: the home site's analysis, and the options
    /// /out:FOLDER (where the zip goes), /msc:CASE (case number in the file name) and /logdays:N
    /// (the products' logs of the last N days).
    /// </summary>
    public class CommandLine
    {
        public static CommandLine Instance { get; } = new CommandLine();

        /// <summary>Runs the collection and answers the zip's path, or null when it failed.</summary>
        public string RunCollection(Dictionary<string, string> options)
        {
            var zip = ZipArchiveCreator.Instance;
            foreach (var option in options)
            {
                switch (option.Key.ToLowerInvariant())
                {
                    case "out":
                        zip.ZipFileFolder = option.Value;
                        break;
                    case "msc":
                        zip.MSCNumber = option.Value;
                        break;
                    case "logdays":
                        int days;
                        if (!int.TryParse(option.Value, out days) || days <= 0)
                        {
                            Logger.Logger.LogToConsole(LogLevel.Error, "Invalid number of days: {0}", option.Value);
                            return null;
                        }
                        LogCollector.Instance.IncludeLogs = true;
                        LogCollector.Instance.StartDate = DateTime.Now.AddDays(-days);
                        LogCollector.Instance.EndDate = DateTime.Now;
                        break;
                    default:
                        Logger.Logger.LogToConsole(LogLevel.Error, "Unknown option: {0}", option.Key);
                        return null;
                }
            }
            zip.ZipFileName = string.IsNullOrEmpty(zip.MSCNumber)
                ? string.Format("{0}_{1:yyyyMMdd_HHmmss}.zip", Environment.MachineName, DateTime.Now)
                : string.Format("{0}_{1}_{2:yyyyMMdd_HHmmss}.zip", Environment.MachineName, zip.MSCNumber, DateTime.Now);

            var collector = new InformationCollectorThreading();
            collector.Run();
            if (collector.Exception != null)
            {
                Logger.Logger.LogToConsole(LogLevel.Error, "Collection failed: {0}", collector.Exception.Message);
                return null;
            }
            Logger.Logger.LogToConsole(LogLevel.Info, "The collected information can be found in: {0}", zip.ZipSavePath);
            return zip.ZipSavePath;
        }
    }
}
