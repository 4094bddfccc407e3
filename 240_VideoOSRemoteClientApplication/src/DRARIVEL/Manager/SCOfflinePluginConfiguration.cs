/*
 * Saves and loads one XML document per Guid in a given directory, with both methods naming the
 * file as the Guid's upper-case invariant-culture text plus ".xml", so they agree on the file
 * name.
 */
using System;
using System.Globalization;
using System.IO;
using System.Xml;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    internal class SCOfflinePluginConfiguration
    {
        internal static void Write(XmlDocument config, Guid id, string path)
        {
            config.Save(Path.Combine(path, id.ToString().ToUpper(CultureInfo.InvariantCulture) + ".xml"));
        }

        internal static XmlDocument Read(Guid id, string path)
        {
            XmlDocument config = new XmlDocument();
            string fileName = Path.Combine(path, id.ToString().ToUpper(CultureInfo.InvariantCulture) + ".xml");
            if (File.Exists(fileName))
            {
                config.Load(fileName);
                return config;
            }

            // A missing file yields null, not an empty document.
            return null;
        }
    }
}
