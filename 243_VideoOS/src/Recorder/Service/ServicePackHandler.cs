/*
 * Reads and writes an XML config file kept beside the executing assembly. Loading creates a
 * minimal file when none exists, loads it, and reports whether it was new. Callers can then use
 * GetCreateElement to find or add child elements before saving the document back to the same path.
 */
using VideoOS.Import.ServiceController;
using System;
using System.Linq;
using System.Xml;
using System.IO;


namespace VideoOS.Recorder.Service
{
    /// <summary>
    /// Class that handles updating and reading configuration from the .service config file.
    /// </summary>
    public class ServicePackHandler
    {
        private static string CfgFile
        {
            // The full assembly path gets ".config" appended, so C:\x\a.exe maps to
            // C:\x\a.exe.config.
            get { return System.Reflection.Assembly.GetExecutingAssembly().Location + ".config"; }
        }

        private static XmlElement GetCreateElement(XmlNode root, string element)
        {
            // Gives the first child element with this name, or null when there is none.
            XmlElement child = root[element];
            if (child == null)
            {
                child = root.OwnerDocument.CreateElement(element);
                root.AppendChild(child);
            }
            return child;
        }

        private static bool LoadConfig(XmlDocument doc)
        {
            bool createNewFile = false;
            if (!File.Exists(CfgFile))
            {
                // Creation errors are swallowed, so if the file still isn't there, doc.Load below
                // throws.
                CreateEmptyConfigFile();
                createNewFile = true;
            }

            doc.Load(CfgFile);

            return createNewFile;
        }

        private static void SaveConfig(XmlDocument doc)
        {
            doc.Save(CfgFile);
        }

        private static void CreateEmptyConfigFile()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.AppendChild(doc.CreateXmlDeclaration("1.0", "utf-8", null));
                doc.AppendChild(doc.CreateElement("configuration"));
                doc.Save(CfgFile);
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception)
            {
                //Ignore 
            }
        }

    }
}
