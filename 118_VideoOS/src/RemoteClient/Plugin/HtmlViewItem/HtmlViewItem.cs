using System.IO;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;

namespace VideoOS.RemoteClient.Plugin.HtmlViewItem
{
    /// <summary>
    /// View item for an HTML page or a local file, holding its address, rendering engine, scaling,
    /// script flag and toolbar setting, and handling saving, dragging and offline export.
    /// </summary>
    public class HtmlViewItem : ViewItemBase, IOfflineViewItem
    {
        private string _url = "";
        /// <summary>
        /// The address the running instance is showing; setting Url resets it, and only drag
        /// serialization writes it out.
        /// </summary>
        private string _currentUrl = "";
        /// <summary>
        /// New items default to IEEdge, but items loaded from XML default to InternetExplorer.
        /// </summary>
        private BrowserRenderingEngine _renderingEngine = BrowserRenderingEngine.IEEdge;
        private int _scaling;
        private bool _addScript;
        private bool _hideNavigationBar;

        protected override bool IsDirtySupported
        {
            get { return true; }
        }

        public override bool RequiresReloadOnRecorderChange(ISet<Guid> recorderDeviceIds)
        {
            // Currently not depending on any specific recorder devices
            return false;
        }

        #region Properties that are not part of common ViewItemBase

        // URL in the current Workspace
        public string Url
        {
            get { return _url; }
            set
            {
                _url = value;
                _currentUrl = value;
                this.FirePropertyChangedEvent();
            }
        }

        /// <summary>
        /// Check if a URI is the required format for this plugin
        /// </summary>
        /// <param name="Address">The string to check if it is valid</param>
        /// <param name="IsLocalFile">Set to true if the address is an existing local file</param>
        /// <param name="URI">The returned URI if it is valid or null if it isn't</param>
        /// <returns>True if the address is HTTP or HTTPS</returns>
        public static bool IsValidHttpOrHttpsUri(string Address, out bool IsLocalFile, out Uri URI)
        {
            URI = null;
            IsLocalFile = false;
            try
            {
                //Check if file exists
                IsLocalFile = File.Exists(Address);

                if ((IsLocalFile == false) && Uri.TryCreate(Address, UriKind.RelativeOrAbsolute, out URI))
                {
                    // If the address doesn't start with http(s) prefix it, since it will default to it
                    return URI.IsAbsoluteUri ? (URI.Scheme == Uri.UriSchemeHttp || URI.Scheme == Uri.UriSchemeHttps)
                                             : Uri.TryCreate("http://" + Address, UriKind.Absolute, out URI);
                }
            } catch
            {}
            return false;
        }

        // URL in the running Instance
        public string CurrentUrl
        {
            get { return _currentUrl; }
            set { _currentUrl = value; }
        }

        /// <summary>
        /// The screen size that the page is scaled to fit (Scaling holds its number): none, 1280x1024, 1024x768,
        /// 800x600, 640x480, 320x200, in the order of the properties panel's options.
        /// </summary>
        public enum ScalingType
        {
            None,
            SXGA,
            XGA,
            SVGA,
            VGA,
            QVGA
        }

        // Scaling of the web page
        public int Scaling
        {
            get { return _scaling; }
            set
            {
                _scaling = value;
                this.FirePropertyChangedEvent();
            }
        }

        public BrowserRenderingEngine RenderingEngine
        {
            get { return _renderingEngine; }
            set
            {
                _renderingEngine = value;
                this.FirePropertyChangedEvent();
            }
        }

        public bool AddScript
        {
            get { return _addScript; }
            set
            {
                _addScript = value;
                this.FirePropertyChangedEvent();
            }
        }

        /// <summary>
        /// Fires the change event only when the value actually changes, unlike the other setters.
        /// </summary>
        public bool HideNavigationBar
        {
            get { return _hideNavigationBar; }
            set
            {
                if (value != _hideNavigationBar)
                {
                    _hideNavigationBar = value;
                    FirePropertyChangedEvent();
                }
            }
        }

        #endregion Properties that are not part of common ViewItemBase

        #region Constructors

        public HtmlViewItem()
            : this(Guid.NewGuid())
        {

        }

        public HtmlViewItem(Guid uniqueIdentifier)
            : base(uniqueIdentifier, resources.Strings.HtmlViewItemName)
        {
        }

        public HtmlViewItem(XmlNode viewItemNode)
            : base(viewItemNode)
        {
            // Read ViewItem specific definition

            XmlNode itemInfo = viewItemNode.SelectSingleNode("iteminfo");

            _url = itemInfo.Attributes["url"].InnerText;

            // Scaling is an index into the properties panel's option list, where 0 means no
            // scaling.
            _scaling = 0;
            var scaleAttr = itemInfo.Attributes["scaling"]?.InnerText;
            if (scaleAttr != null && scaleAttr.Length > 0)
            {
                _scaling = int.Parse(scaleAttr);
            }

            _addScript = false;
            var addScriptAttr = itemInfo.Attributes["addscript"]?.InnerText;
            if (addScriptAttr != null && addScriptAttr.Length > 0)
            {
                _addScript = bool.Parse(addScriptAttr);
            }

            // get browser rendering engine
            // Backwards compatible -- if its an HTTPS or HTTP, lets upgrade it to the new rendering engine, don't upgrade if its a file on disk
            // We want to break backwards compatibility if its a HTTP file on disk, as it can only be loaded using the old IE engine
            _renderingEngine = BrowserRenderingEngine.InternetExplorer;
            // A saved renderingEngine value always wins; a value that does not parse leaves
            // InternetExplorer in place.
            var renderingEngineAttr = GetProperty("renderingEngine");
            if (renderingEngineAttr != null && renderingEngineAttr.Length > 0)
            {
                if (int.TryParse(renderingEngineAttr, out int result))
                {
                    _renderingEngine = (BrowserRenderingEngine)result;
                }
            }
            else if (AddScript == false && IsValidHttpOrHttpsUri(_url, out bool IsLocalFile, out Uri URI))
            {
                // If its a HTTP or HTTPS page upgrade it to the new rendering engine
                // Will always render as Edge, unless its compatibility mode is set for it
                // If the URL isn't normalized, normalize it so that it works
                _renderingEngine = BrowserRenderingEngine.IEEdge;
                _url = URI.ToString();
            }

            // Get settings for hide navigation bar        
            _hideNavigationBar = false;
            string hideNavigationBar = null;
            if (itemInfo.Attributes["hidenavigationbar"] != null)
                hideNavigationBar = itemInfo.Attributes["hidenavigationbar"].InnerText;

            if (hideNavigationBar != null && hideNavigationBar.Length > 0)
            {
                _hideNavigationBar = bool.Parse(hideNavigationBar);
            }
        }

        #endregion Constructors

        #region Serialization

        /// <summary>
        /// The engine is stored as a generic property before the iteminfo element is written, so a
        /// reload can read it back through GetProperty.
        /// </summary>
        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
            SetProperty("renderingEngine", ((int)_renderingEngine).ToString(CultureInfo.InvariantCulture));
            this.SerializeViewItemInternal(xmlTextWriter);
        }

        /// <summary>
        /// Dragging copies the page currently shown rather than the configured address.
        /// </summary>
        protected override void SerializeViewItemForDrag(XmlTextWriter xmlTextWriter)
        {
            SetProperty("renderingEngine", ((int)_renderingEngine).ToString(CultureInfo.InvariantCulture));
            this.SerializeViewItemInternal(xmlTextWriter, _currentUrl);
        }

        private void SerializeViewItemInternal(XmlTextWriter xmlTextWriter)
        {
            this.SerializeViewItemInternal(xmlTextWriter, _url);
        }

        private void SerializeViewItemInternal(XmlTextWriter xmlTextWriter, string url)
        {
            xmlTextWriter.WriteStartElement("iteminfo");
            xmlTextWriter.WriteAttributeString("url", url);
            // bool.ToString writes "True" or "False", which bool.Parse reads back when the item is
            // loaded.
            xmlTextWriter.WriteAttributeString("scaling", _scaling.ToString());
            xmlTextWriter.WriteAttributeString("addscript", _addScript.ToString());
            xmlTextWriter.WriteAttributeString("hidenavigationbar", _hideNavigationBar.ToString());
            xmlTextWriter.WriteEndElement();
        }

        #endregion Serialization

        #region IExportViewItem Members

        public override bool CanBeExported()
        {
            return IncludeInExport;
        }

        public bool IncludeInExport
        {
            get { return true; // HTML is always exported
            }
        }

        /// <summary>
        /// Offline and export output stores the URL relative to the data directory where possible,
        /// and InitializeOffline turns it back into an absolute path.
        /// </summary>
        public void SerializeViewItemOffline(XmlTextWriter xmlTextWriter, string dataDirectory)
        {
            this.SerializeViewItemInternal(xmlTextWriter, OfflineUtil.GetRelativePathIfPossible(_url, dataDirectory));
        }

        public void SerializeViewItemExport(XmlTextWriter xmlTextWriter, string dataDirectory)
        {
            this.SerializeViewItemInternal(xmlTextWriter, OfflineUtil.GetRelativePathIfPossible(_url, dataDirectory));
        }

        public void InitializeOffline(string dataDirectory)
        {
            _url = OfflineUtil.GetAbsolutePath(_url, dataDirectory);
        }

        #endregion
    }
}
