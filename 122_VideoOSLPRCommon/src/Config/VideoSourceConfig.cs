/*
 * Represents an LPR video source as a platform Item whose settings live in a string property
 * dictionary. VideoSourceItem copies an Item's properties into its own Properties and wraps them
 * in a VideoSourceItemConfig. That config reads enabled state, camera, description, lists and
 * country modules from the dictionary, and builds the recognition and stopping settings over the
 * same dictionary, so all of them share one store. Name and FQID are kept on the config object,
 * not in the dictionary. VideoSourceItem also converts itself to XML and back, and
 * VideoSourceConfig is a plain in-memory form of the same interface.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;

namespace VideoOS.LPR.Common.Config
{
    public class VideoSourceConfig : IVideoSourceConfig
    {
        public bool Enabled { get; set; }

        public FQID FQID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public FQID CameraFQID { get; set; }

        public Guid[] LicensePlateLists { get; set; }

        public string[] CountryModules { get; set; }

        public IRecognitionSettings RecognitionSettings { get; set; }

        public IStoppingCriterion StoppingCriterion { get; set; }
    }

    public sealed class VideoSourceItem : Item
    {
        /// <summary>
        /// Replaced as a whole by ApplyConfiguration. The overridden Name, FQID and Enabled members
        /// and Description all forward to it.
        /// </summary>
        private VideoSourceItemConfig _config;

        public IVideoSourceConfig Config => _config;

        public override string Name
        {
            get { return _config.Name; }
            set { _config.Name = value; }
        }

        public override FQID FQID
        {
            get { return _config.FQID; }
            set { _config.FQID = value; }
        }

        public override bool Enabled
        {
            get { return _config.Enabled; }
            set { _config.Enabled = value; }
        }

        public string Description
        {
            get { return _config.Description; }
            set { _config.Description = value; }
        }

        public VideoSourceItem(Item item) : this(item, true)
        {
        }

        private VideoSourceItem(Item item, bool updateCameraName)
        {
            // Properties is this new item's own dictionary. It receives the source entries one by
            // one, so changes made through _config do not touch the source item's dictionary.
            if (item == null)
                throw new ArgumentNullException("item");

            foreach (KeyValuePair<string, string> kvp in item.Properties)
            {
                Properties.Add(kvp.Key, kvp.Value);
            }
            // The FQID is cloned so the new item does not share it with the source.
            _config = new VideoSourceItemConfig(item.FQID.Clone(), item.Name, Properties);

            // The public constructor replaces the stored name with the camera's current name.
            // Clone passes false to keep the name as it is.
            if (updateCameraName) UpdateCameraName(_config.CameraFQID);
        }

        private void UpdateCameraName(FQID cameraFqid)
        {
            var configuration = VideoOS.Platform.Configuration.Instance;

            // Without a platform configuration, the stored name is kept.
            if (configuration == null) return;

            try
            {
                Item camera = configuration.GetItem(cameraFqid);

                if (camera != null)
                {
                    // Only a found camera changes the name. A DRARIVELException from the lookup is
                    // swallowed and the old name stays.
                    _config.Name = camera.Name;
                }
            }
            catch (DRARIVELException)
            {
            }
        }

        public VideoSourceItem Clone()
        {
            return new VideoSourceItem(this, false);
        }

        public void ApplyConfiguration(Item item)
        {
            if (item == null)
                throw new ArgumentNullException("item");
            // Clearing first drops keys the new item no longer has. A fresh config is then built,
            // so values cached by the old one are not reused.
            Properties.Clear();

            foreach (KeyValuePair<string, string> kvp in item.Properties)
            {
                Properties.Add(kvp.Key, kvp.Value);
            }

            // Unlike the constructor, no camera-name lookup runs here, so Name comes straight from
            // item.Name.
            _config = new VideoSourceItemConfig(item.FQID.Clone(), item.Name, Properties);
        }

        public string SerializeItem()
        {
            var settings = new System.Xml.XmlWriterSettings { Encoding = new System.Text.UnicodeEncoding() };

            var result = new System.Text.StringBuilder();
            // Writes an Item element holding Name, the FQID's own serialized element, and a
            // Properties list with one Property element per entry carrying Key and Value
            // attributes. DeserializeItem reads this layout back.
            using (var xmlWriter = System.Xml.XmlWriter.Create(result, settings))
            {
                xmlWriter.WriteStartElement("Item");

                xmlWriter.WriteStartElement("Name");
                xmlWriter.WriteString(Name);
                xmlWriter.WriteEndElement();

                FQID.Serialize(xmlWriter);

                xmlWriter.WriteStartElement("Properties");
                foreach (var kvp in Properties)
                {
                    xmlWriter.WriteStartElement("Property");
                    xmlWriter.WriteAttributeString("Key", kvp.Key);
                    xmlWriter.WriteAttributeString("Value", kvp.Value);
                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteEndElement();

                xmlWriter.WriteEndElement();
                xmlWriter.Flush();
            }

            return result.ToString();
        }

        public static VideoSourceItem DeserializeItem(string itemXml)
        {
            Item item = null;
            // Null or empty input returns null.
            if (!string.IsNullOrEmpty(itemXml))
            {
                // With XmlResolver set to null, no external resources referenced by the XML are
                // fetched while loading.
                var xmlDocument = new System.Xml.XmlDocument { XmlResolver = null };

                var xmlReader = System.Xml.XmlReader.Create(new System.IO.StringReader(itemXml), new System.Xml.XmlReaderSettings() { XmlResolver = null });
                xmlDocument.Load(xmlReader);

                item = new Item();

                var nameNode = xmlDocument.SelectSingleNode("Item/Name");
                item.Name = nameNode.InnerXml;

                var fqidNode = xmlDocument.SelectSingleNode("Item/FQID");
                // The FQID is rebuilt from the whole FQID element's XML, as FQID.Serialize wrote
                // it.
                item.FQID = new FQID(fqidNode.OuterXml);

                var propertyNodes = xmlDocument.SelectNodes("Item/Properties/Property");
                foreach (System.Xml.XmlNode propertyNode in propertyNodes)
                {
                    var key = propertyNode.Attributes["Key"].Value;
                    // When a key appears more than once, the first value is kept.
                    if (!item.Properties.ContainsKey(key))
                    {
                        item.Properties.Add(key, propertyNode.Attributes["Value"].Value);
                    }
                }
            }

            if (item != null && item.FQID != null)
            {
                // Goes through the public constructor, so the returned name may be the camera's
                // current name rather than the one in the XML.
                return new VideoSourceItem(item);
            }

            return null;
        }
    }

    public class VideoSourceItemConfig : ItemConfigBase, IVideoSourceConfig
    {
        /// <summary>
        /// Lazy caches as in the other item configs, with null meaning not yet read for the
        /// reference-type fields.
        /// </summary>
        private bool? _enabled;
        private FQID _cameraFQID;
        private string _description;
        private Guid[] _licensePlateLists;
        private string[] _countryModules;

        public FQID FQID { get; set; }

        public string Name { get; set; }
        public IRecognitionSettings RecognitionSettings { get; private set; }

        public IStoppingCriterion StoppingCriterion { get; private set; }

        public bool Enabled
        {
            get
            {
                if (!_enabled.HasValue)
                    _enabled = GetProperty("Enabled", false);

                return _enabled.Value;
            }
            set
            {
                _enabled = value;
                SetProperty("Enabled", value);
            }
        }

        public FQID CameraFQID
        {
            get
            {
                if (_cameraFQID == null)
                {
                    var emptyFqid = new FQID(new ServerId("", "", 0, Guid.Empty), Guid.Empty, Guid.Empty, FolderType.No, Guid.Empty);
                    // When CameraFQID is absent, a placeholder FQID is returned and cached.
                    _cameraFQID = GetProperty("CameraFQID", emptyFqid);
                }

                return _cameraFQID;
            }
            set
            {
                _cameraFQID = value;
                SetProperty("CameraFQID", value);
            }
        }

        public string Description
        {
            get
            {
                if (_description == null)
                    _description = GetProperty("Description", string.Empty);

                return _description;
            }
            set
            {
                _description = value;
                SetProperty("Description", value);
            }
        }

        public Guid[] LicensePlateLists
        {
            get
            {
                // Defaults to an empty array, so a read returns null only after null was assigned,
                // and that makes the next read reload from the dictionary.
                if (_licensePlateLists == null)
                    _licensePlateLists = GetProperty("LicensePlateLists", new Guid[] { });

                return _licensePlateLists;
            }
            set
            {
                _licensePlateLists = value;
                SetProperty("LicensePlateLists", value);
            }
        }

        public string[] CountryModules
        {
            get
            {
                if (_countryModules == null)
                    _countryModules = GetProperty("CountryModules", new string[] { });

                return _countryModules;
            }
            set
            {
                _countryModules = value;
                SetProperty("CountryModules", value);
            }
        }

        /// <summary>
        /// Passes an empty prefix to ItemConfigBase, while the nested settings pass Settings_ and
        /// StoppingCriterion_.
        /// </summary>
        public VideoSourceItemConfig(FQID fqid, string name, System.Collections.Generic.Dictionary<string, string> properties)
            : base(properties, "")
        {
            FQID = fqid;
            Name = name;

            // Both nested configs get the same dictionary, so their setters and this object's
            // setters all write into the item's Properties.
            RecognitionSettings = new RecognitionSettingsItemConfig(Properties);
            StoppingCriterion = new StoppingCriterionItemConfig(Properties);
        }
    }
}
