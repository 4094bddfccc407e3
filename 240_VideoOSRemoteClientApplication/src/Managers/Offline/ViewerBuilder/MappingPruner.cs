/*
 * Filters viewer mappings in two separate passes. One drops mappings whose destination is rooted
 * or begins with "..", and logs each one as an error with its source and destination. The other
 * keeps only the first file mapping for each destination path, comparing paths without regard to
 * case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using VideoOS.Common.Telemetry;

using Microsoft.Extensions.Logging;
using VideoOS.RemoteClient.Application.Common.Plugin;

namespace VideoOS.RemoteClient.Application.Managers.Offline.ViewerBuilder
{
    internal class MappingPruner
    {
        private string _logName = "Client";
        private const string _absoluteDestinationWarningFormat = "ViewerMapping ignored due to absolute destination: {SourcePath} -> {DestinationPath} ";
        private const string _prefixedDestinationWarningFormat = "ViewerMapping ignored because the destination starts with illegal characters: {SourcePath} -> {DestinationPath} ";

        internal List<ViewerMapping> RemoveAbsoluteDestinationMappings(List<ViewerMapping> mappings)
        {
            List<ViewerMapping> includedMappings = new List<ViewerMapping>();
            // A logger is created on each call; both warnings use it with the source and
            // destination as structured values.
            var logger = VideoOS.Common.Telemetry.Telemetry.ProcessLoggerFactoryInstance.CreateLogger(_logName);
            foreach (ViewerMapping mapping in mappings)
            {
                // The rooted check runs first, so a destination like "C:\x" is logged with the
                // absolute-destination message even when other rules would also match.
                if(Path.IsPathRooted(mapping.DestinationPath))
                {
                    logger.LogError(_absoluteDestinationWarningFormat, mapping.SourcePath, mapping.DestinationPath);
                }
                // The ClientUnzip extracts the files as a relative path to the Client.exe location,
                // so destinationpaths starting with .. (a parent folder) will not be extracted
                // in the correct locations (two folders down)
                else if (mapping.DestinationPath.StartsWith(".."))
                {
                    logger.LogError(_prefixedDestinationWarningFormat, mapping.SourcePath, mapping.DestinationPath);
                }
                else
                {
                    includedMappings.Add(mapping);
                }
            }
            return includedMappings;
        }

        /// <summary>
        /// The first mapping with a given destination wins and later ones are dropped silently,
        /// e.g. "Client\A.dll" then "client\a.dll" keeps only the first, so input order decides
        /// which source is copied.
        /// </summary>
        internal List<ViewerFileMapping> RemoveDuplicatedDestinationMappings(List<ViewerFileMapping> inputFileMappings)
        {
            List<string> destinationPaths = new List<string>();
            List<ViewerFileMapping> prunedMappings = new List<ViewerFileMapping>();

            foreach (ViewerFileMapping inputFileMapping in inputFileMappings)
            {
                string destinationPathLower = inputFileMapping.DestinationPath.ToLower(CultureInfo.InvariantCulture);
                if (!destinationPaths.Contains(destinationPathLower))
                {
                    destinationPaths.Add(destinationPathLower);
                    prunedMappings.Add(inputFileMapping);
                }
            }
            return prunedMappings;
        }
    }
}
