/*
 * Unpacks a zip of SQL scripts next to the bootstrapper assembly and feeds the chosen scripts to
 * DatabaseAccessor.BuildDatabaseQuery one file at a time. Paths are joined by plain string
 * concatenation, so tempExtractFolder must end with a separator, which SetupExtractFolder's result
 * does. Script order is set only by file names.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Calbevia.Patch.Bootstrapper.ManagedApplication.Services;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Calbevia.Patch.Bootstrapper.ManagedApplication
{
    public static class DatabaseFixesSetup
    {
        public static string ExtractDBZip(string tempExtractFolder, string DBZipName, string DBZipDestinationName)
        {
            // For example, "C:\t\" + "db.zip" gives "C:\t\db.zip".
            string fileName = tempExtractFolder + DBZipName;
            if (!File.Exists(fileName))
            {
                Trace.WriteLine("[MS Database Hotfixes]: DB Zip file doesn't exist.");
                // An empty string signals a missing zip, and DatabaseHotfixApplier checks for it.
                return "";
            }

            string ZipDestDBFolder = tempExtractFolder + DBZipDestinationName;
            // This throws an IOException if an entry's target file already exists in the
            // destination.
            ZipFile.ExtractToDirectory(fileName, ZipDestDBFolder);

            return ZipDestDBFolder;
        }

        public static string SetupExtractFolder()
        {
            var filePath = System.Windows.Application.ResourceAssembly.Location;
            var bootstrapperApplicationFilename = System.Windows.Application.ResourceAssembly.GetName().Name + ".dll";
            // Replace removes every occurrence of the DLL name from the full path, so
            // "C:\t\App.dll" becomes "C:\t\".
            var tempExtractFolder = filePath.Replace(bootstrapperApplicationFilename, "");
            return tempExtractFolder;
        }

        internal static void DatabaseHotfixApplier(string tempExtractFolder, bool bringRTM, string DBZipName,
            string DBZipDestinationName, ProductName product, Engine engine)

        {
            string dbExtractFolder = ExtractDBZip(tempExtractFolder, DBZipName, DBZipDestinationName);
            if (string.IsNullOrEmpty(dbExtractFolder)) { return; }
            var dir = new DirectoryInfo(dbExtractFolder);
            if (!dir.Exists) { return; }
            IEnumerable<FileInfo> fileList;
            // Only the exact substrings "RTM" and "rtm" match, so a name containing "Rtm" falls
            // into the non-RTM set.
            if (bringRTM)
            {
                // Names are compared as strings, so "10_a.sql" sorts before "2_a.sql".
                fileList = dir.GetFiles("*")
                    .Where(file => file.Name.Contains("RTM") || file.Name.Contains("rtm"))
                    .OrderBy(file => file.Name);
            }
            else
            {
                fileList = dir.GetFiles("*")
                    .Where(file => !file.Name.Contains("RTM") && !file.Name.Contains("rtm"))
                    .OrderBy(file => file.Name);
            }

            // fileList is a deferred query, so each loop reads the directory again.
            foreach (var fi in fileList)
            {
                Trace.WriteLine("[MS Database Hotfixes]: Extracted queries from " + fi.Name);
            }
            foreach (var f in fileList)
            {
                StreamReader file = new StreamReader(dbExtractFolder + "\\" + f.Name);
                // The product name becomes the service name, and only "ManagementServer" leads to
                // connection info being created.
                DatabaseAccessor.BuildDatabaseQuery(file, product.ToString(), f.Name);
            }
        }
    }
}
