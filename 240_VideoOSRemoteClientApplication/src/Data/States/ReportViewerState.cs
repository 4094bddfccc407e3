/*
 * Holds the saved view state of a report viewer workspace: site, server, home and current paths,
 * navigation bar, filter, name, tile type and view options. Every setter sets IsDirty only when
 * the value actually changes. Serialize writes all values as attributes of one ReportViewerInfo
 * element. Deserialize reads them back from the node that contains that element, skipping any
 * attribute that is missing or does not parse. StateBase.SerializeToString and
 * DeserializeFromString wrap both in a root element for a string round trip.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

namespace VideoOS.RemoteClient.Application.Data.States
{
    public class ReportViewerState : StateBase
    {
        /// <summary>
        /// Shared by Serialize and Deserialize. Saved states can only be read back while both use
        /// the same element name.
        /// </summary>
        private const string _reportViewerInfo = "ReportViewerInfo";
        private Guid _siteId;
        private bool _refreshOnTokenChange;
        private bool _enforceOldView;
        private string _homePath = string.Empty;
        private string _currentPath = string.Empty;
        private bool _showNavigationBar = true;
        private Guid _serverId = Guid.Empty;
        private Guid _detailsFilterType = Guid.Empty;
        private Guid _detailsFilterInstance = Guid.Empty;
        private string _name = string.Empty;
        /// <summary>
        /// -1 means no tile type. Serialize writes it as an empty attribute.
        /// </summary>
        private int _tileType = -1;

        internal override SerializedType SerializedType
        {
            get
            {
                return SerializedType.LocalMachineUserServer;
            }
        }

        public Guid SiteId
        {
            get
            {
                return _siteId;
            }
            set
            {
                // Setting an equal value leaves IsDirty as it was, and nothing in this class
                // clears IsDirty.
                if (_siteId != value)
                {
                    _siteId = value;
                    IsDirty = true;
                }
            }
        }

        public Guid ServerId
        {
            get
            {
                return _serverId;
            }
            set
            {
                if (_serverId != value)
                {
                    _serverId = value;
                    IsDirty = true;
                }
            }
        }

        public string HomePath
        {
            get
            {
                return _homePath;
            }
            set
            {
                if (_homePath != value)
                {
                    _homePath = value;
                    IsDirty = true;
                }
            }
        }

        public string CurrentPath
        {
            get
            {
                return _currentPath;
            }
            set
            {
                if (_currentPath != value)
                {
                    _currentPath = value;
                    IsDirty = true;
                }
            }
        }

        public bool ShowNavigationBar
        {
            get
            {
                return _showNavigationBar;
            }
            set
            {
                if (_showNavigationBar != value)
                {
                    _showNavigationBar = value;
                    IsDirty = true;
                }
            }
        }

        public bool RefreshOnTokenChange
        {
            get
            {
                return _refreshOnTokenChange;
            }
            set
            {
                if (_refreshOnTokenChange != value)
                {
                    _refreshOnTokenChange = value;
                    IsDirty = true;
                }
            }
        }

        public Guid DetailsFilterType
        {
            get
            {
                return _detailsFilterType;
            }
            set
            {
                if (_detailsFilterType != value)
                {
                    _detailsFilterType = value;
                    IsDirty = true;
                }
            }
        }

        public Guid DetailsFilterInstance
        {
            get
            {
                return _detailsFilterInstance;
            }
            set
            {
                if (_detailsFilterInstance != value)
                {
                    _detailsFilterInstance = value;
                    IsDirty = true;
                }
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                if (_name != value)
                {
                    _name = value;
                    IsDirty = true;
                }
            }
        }

        public bool EnforceOldView
        {
            get
            {
                return _enforceOldView;
            }
            set
            {
                if (_enforceOldView != value)
                {
                    _enforceOldView = value;
                    IsDirty = true;
                }
            }
        }

        public int TileType
        {
            get
            {
                return _tileType;
            }
            set
            {
                if (_tileType != value)
                {
                    _tileType = value;
                    IsDirty = true;
                }
            }
        }

        public ReportViewerState() : base(StateTypes.ReportViewerWorkspaceState)
        {
        }

        public override void Serialize(XmlWriter writer, bool includePropertiesNotPersistedBetweenSessions)
        {
            writer.WriteStartElement(_reportViewerInfo);
            // Version is written, but Deserialize does not read it.
            writer.WriteAttributeString("Version", "2.0");
            // Guids are written in the default hyphenated form, which Guid.TryParse reads back.
            writer.WriteAttributeString("siteid", _siteId.ToString());
            writer.WriteAttributeString("homepath", _homePath);
            writer.WriteAttributeString("currentpath", _currentPath);
            // bool.ToString gives "True" or "False", and bool.TryParse accepts either case.
            writer.WriteAttributeString("shownavigationbar", _showNavigationBar.ToString());
            writer.WriteAttributeString("refreshontokenchange", _refreshOnTokenChange.ToString());
            writer.WriteAttributeString("serverid", _serverId.ToString());
            writer.WriteAttributeString("filtertype", _detailsFilterType.ToString());
            writer.WriteAttributeString("filterinstance", _detailsFilterInstance.ToString());
            writer.WriteAttributeString("name", _name);
            writer.WriteAttributeString("enforceoldreportview", _enforceOldView.ToString());
            // Invariant culture keeps the digits stable. For example, 3 is written as "3" and -1
            // as "".
            writer.WriteAttributeString("tiletype", _tileType == -1 ? "" : _tileType.ToString(CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }

        /// <summary>
        /// Expects the parent of the ReportViewerInfo element, such as the root node from
        /// DeserializeFromString.
        /// </summary>
        public override void Deserialize(XmlNode xmlNode)
        {
            // An XPathException is swallowed. Properties applied before it stay set.
            try
            {
                // A null node or a missing ReportViewerInfo element changes nothing.
                if (xmlNode != null)
                {
                    XmlNode infoNode = xmlNode.SelectSingleNode(_reportViewerInfo);
                    if (infoNode != null && infoNode.Attributes != null)
                    {
                        // Each attribute is handled on its own. For example, siteid="abc" fails
                        // Guid.TryParse and leaves SiteId as it was while the rest still load.
                        // Going through the setters marks the state dirty wherever a loaded value
                        // differs.
                        if (infoNode.Attributes["siteid"] != null && Guid.TryParse(infoNode.Attributes["siteid"].InnerText, out Guid siteId))
                        {
                            SiteId = siteId;
                        }
                        if (infoNode.Attributes["homepath"] != null)
                        {
                            HomePath = infoNode.Attributes["homepath"].InnerText;
                        }
                        if (infoNode.Attributes["currentpath"] != null)
                        {
                            CurrentPath = infoNode.Attributes["currentpath"].InnerText;
                        }
                        if (infoNode.Attributes["shownavigationbar"] != null && bool.TryParse(infoNode.Attributes["shownavigationbar"].InnerText, out bool showNavigationBar))
                        {
                            ShowNavigationBar = showNavigationBar;
                        }
                        if (infoNode.Attributes["refreshontokenchange"] != null && bool.TryParse(infoNode.Attributes["refreshontokenchange"].InnerText, out bool refreshOnTokenChange))
                        {
                            RefreshOnTokenChange = refreshOnTokenChange;
                        }
                        if (infoNode.Attributes["serverid"] != null && Guid.TryParse(infoNode.Attributes["serverid"].InnerText, out Guid serverId))
                        {
                            ServerId = serverId;
                        }
                        if (infoNode.Attributes["filtertype"] != null && Guid.TryParse(infoNode.Attributes["filtertype"].InnerText, out Guid filterType))
                        {
                            DetailsFilterType = filterType;
                        }
                        if (infoNode.Attributes["filterinstance"] != null && Guid.TryParse(infoNode.Attributes["filterinstance"].InnerText, out Guid filterInstance))
                        {
                            DetailsFilterInstance = filterInstance;
                        }
                        if (infoNode.Attributes["name"] != null)
                        {
                            Name = infoNode.Attributes["name"].InnerText;
                        }
                        // An empty tiletype fails int.TryParse, so TileType keeps its current
                        // value, which is -1 on a new instance.
                        if (infoNode.Attributes["tiletype"] != null && int.TryParse(infoNode.Attributes["tiletype"].InnerText, out int tileType))
                        {
                            TileType = tileType;
                        }
                        if (infoNode.Attributes["enforceoldreportview"] != null && bool.TryParse(infoNode.Attributes["enforceoldreportview"].InnerText, out bool enforceOldView))
                        {
                            EnforceOldView = enforceOldView;
                        }
                    }
                }
            }
            catch (XPathException)
            {
            }
        }

        internal override void LoadOfflineDefaults()
        {
        }

        public override object Clone()
        {
            // MemberwiseClone copies every field, including IsDirty and the state type. All fields
            // are value types or strings, so the copy shares nothing that can be changed through
            // the original.
            return MemberwiseClone();
        }
    }
}
