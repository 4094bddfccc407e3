// Stand-in for SSCMPluginInstallHelper: records each installed plug-in as a file of its own, named
// as the caller asks, in the Plugins folder beside the running program; uninstalling deletes it.
using System;
using System.IO;
using System.Xml;

namespace SSCMPluginInstallHelper
{
    public static class SSCMPluginInstallHelper
    {
        public static string PluginFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Plugins"); }
        }

        /// <summary>
        /// Writes the plug-in description, with the referenced file and the plug-in configuration,
        /// to the file name given.
        /// </summary>
        public static void InstallPlugin(XmlNode plugins, string id, string referencedFile, string pluginConfiguration, string name, string fileName)
        {
            var document = new XmlDocument();
            var root = (XmlElement)document.AppendChild(document.ImportNode(plugins, true));
            root.SetAttribute("id", id);
            root.SetAttribute("name", name);
            root.SetAttribute("referencedfile", referencedFile);
            root.SetAttribute("pluginconfiguration", pluginConfiguration);
            Directory.CreateDirectory(PluginFolder);
            document.Save(Path.Combine(PluginFolder, fileName));
        }

        /// <summary>Removes the plug-in's file where it was installed under that id.</summary>
        public static void UnInstallPlugin(string id, string name, string fileName)
        {
            var path = Path.Combine(PluginFolder, fileName);
            if (!File.Exists(path))
            {
                return;
            }
            var document = new XmlDocument();
            document.Load(path);
            if (document.DocumentElement.GetAttribute("id") == id)
            {
                File.Delete(path);
            }
        }
    }
}
