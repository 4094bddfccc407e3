using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using VideoOS.Central.ClientControl.Shared;

namespace VideoOS.Central.Client
{
    /// <summary>
    /// The entries that the login dialog's boxes remember (server addresses, user and domain
    /// names): each box lists what was entered in it before, the latest first. The cache is an XML
    /// file, by default the application's own in the client's data folder.
    /// </summary>
    internal class AutoComplete
    {
        /// <summary>
        /// How many entries a box keeps.
        /// </summary>
        private const int MaxEntries = 10;

        private readonly ComboBox[] _boxes;
        private readonly string _cacheFilename;

        internal AutoComplete(string applicationName, ComboBox[] boxes)
            : this(applicationName, boxes, ApplicationDataPath.BuildApplicationDataFilePath(applicationName + ".AutoComplete.xml"))
        {
        }

        internal AutoComplete(string applicationName, ComboBox[] boxes, string cacheFilename)
        {
            _boxes = boxes;
            _cacheFilename = cacheFilename;
            Load();
        }

        private void Load()
        {
            if (!File.Exists(_cacheFilename))
                return;
            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.Load(_cacheFilename);
                foreach (ComboBox box in _boxes)
                {
                    XmlNodeList entries = doc.SelectNodes("autocomplete/box[@name='" + box.Name + "']/entry");
                    foreach (XmlNode entry in entries)
                    {
                        if (!box.Items.Contains(entry.InnerText))
                            box.Items.Add(entry.InnerText);
                    }
                }
            }
            catch (XmlException)
            {
                // An unreadable cache only means that nothing is remembered.
            }
        }

        /// <summary>
        /// Remembers what each box holds now and writes the cache.
        /// </summary>
        internal void Save()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("autocomplete");
            doc.AppendChild(root);
            foreach (ComboBox box in _boxes)
            {
                string text = box.Text.Trim();
                if (text != "")
                {
                    box.Items.Remove(text);
                    box.Items.Insert(0, text);
                    box.Text = text;
                }
                while (box.Items.Count > MaxEntries)
                    box.Items.RemoveAt(box.Items.Count - 1);

                XmlElement boxElement = doc.CreateElement("box");
                boxElement.SetAttribute("name", box.Name);
                foreach (object item in box.Items)
                {
                    XmlElement entry = doc.CreateElement("entry");
                    entry.InnerText = item.ToString();
                    boxElement.AppendChild(entry);
                }
                root.AppendChild(boxElement);
            }
            doc.Save(_cacheFilename);
        }
    }
}
