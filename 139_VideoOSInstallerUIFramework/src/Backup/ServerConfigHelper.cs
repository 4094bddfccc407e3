/*
 * Works out the backup folder path from a server configuration XML file, falling back to supplied
 * defaults for any part that is missing.
 */
using System.IO;
using System.Xml;

namespace VideoOS.Installer.UI.Framework.Backup
{
    public static class ServerConfigHelper
    {
        /// <summary>
        /// Reads the backup folder from the server configuration.
        /// </summary>
        /// <param name="filePath">The server configuration file path.</param>
        /// <param name="defaultFolderLocation">The default folder location.</param>
        /// <param name="defaultFolderName">Default folder name.</param>
        /// <returns>The backup folder path</returns>
        /// <exception cref="System.Exception"></exception>
        public static string GetBackupFolderFromServerConfig(string filePath, string defaultFolderLocation, string defaultFolderName)
        {
            string backupFolderName = null;
            string backupFolderPath = null;

            var xdoc = new XmlDocument();
            // Load throws if the file is missing or is not well-formed XML, and nothing here
            // catches it.
            xdoc.Load(filePath);
            // Expects server as the root element, with backup and its two children directly below
            // it; missing elements leave the values null.
            var xserver = xdoc["server"];
            if (xserver != null)
            {
                var xbackup = xserver["backup"];
                if (xbackup != null)
                {
                    var xsharename = xbackup["sharename"];
                    var xfolderpath = xbackup["folderpath"];

                    backupFolderName = xsharename != null ? xsharename.InnerText : null;
                    backupFolderPath = xfolderpath != null ? xfolderpath.InnerText : null;
                }
            }

            // Missing, empty or whitespace values are replaced one by one, so a file with only
            // folderpath still gets the default folder name.
            if (string.IsNullOrWhiteSpace(backupFolderPath))
            {
                backupFolderPath = defaultFolderLocation;
            }

            if (string.IsNullOrWhiteSpace(backupFolderName))
            {
                backupFolderName = defaultFolderName;
            }

            // With folderpath D:\Backup, no sharename and default name Config, the result is
            // D:\Backup\Config; if the name is a rooted path, Path.Combine returns the name alone.
            return Path.Combine(backupFolderPath, backupFolderName);
        }
    }
}
