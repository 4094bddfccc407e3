/*
 * Holds the settings of one transact view item: receipt font, line width, source name and id,
 * search mode, and a data file location. They come from defaults, from an "iteminfo" XML element
 * on load, or from SetProperties when edited, and SerializeViewItem writes the same attributes
 * back. When a new item is created in offline mode, the constructor asks the user for an exported
 * file. It records the file's path as an export property keyed by the item's Id, and
 * InitializeOffline later resolves that property against a data directory.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using VideoOS.RemoteClient.Application.Data.Configuration;
using System;
using VideoOS.RemoteClient.Application.Data.Offline;
using VideoOS.RemoteClient.Application.Common.Plugin;
using VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType;
using VideoOS.RemoteClient.Plugin.Transact.Cache;

namespace VideoOS.RemoteClient.Plugin.Transact
{
    /// <summary>
    /// The <a href="ApplicationConfiguration_ViewItemBase.html">view item</a> used for the transact view item plugin.
    /// </summary>
    public class TransactViewItem : ViewItemBase, IDisposable, IOfflineViewItem
    {
        /// <summary>
        /// Creates a new instance of the transact view item.
        /// </summary>
        public TransactViewItem()
            : this(Guid.NewGuid())
        {
        }

        /// <summary>
        /// Creates a new instance of the transact view item with the given identifier.
        /// </summary>
        public TransactViewItem(Guid uniqueIdentifier)
            : base(uniqueIdentifier, "Transact ViewItem")
        {
            // Defaults are set first, so every property has a value even if the file dialog below
            // is cancelled.
            InitDefaults();
            // Only new items created offline show the dialog; cancelling it leaves DataLocation
            // empty and no export property is stored.
            if(VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.IsOffline)
            {
                OpenFileDialog theDialog = new OpenFileDialog();
                theDialog.Filter = "Export Index files (*.mti)|*.mti|Exported files (*.xml)|*.xml";
                theDialog.FilterIndex = 1;
                theDialog.RestoreDirectory = true;
                theDialog.Multiselect = false;

                if (theDialog.ShowDialog() == DialogResult.OK)
                {
                    DataLocation = theDialog.FileName;
                    // The name shown is the file name without extension; for example, a chosen
                    // file receipts.mti gives receipts.
                    SourceName = System.IO.Path.GetFileNameWithoutExtension(DataLocation);
                    DisplayName = SourceName;
                    ExportProperty property = new ExportProperty();
                    property.SetProperty("DataLocation", DataLocation);
                    // Stored under the item's Id so InitializeOffline can find it again.
                    VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.OfflineManager.SetExportProperty(Id, property);
                }
            }
      }

        /// <summary>
        /// Creates a new instance of the transact view item from the serialized xml node.
        /// </summary>
        /// <param name="viewItemNode"></param>
        public TransactViewItem(XmlNode viewItemNode)
            : base(viewItemNode)

        {
            // Defaults are applied first, so any attribute missing from the XML keeps its default
            // value.
            InitDefaults();
            // A parse error ends the loop and is swallowed. Attributes read before it keep their
            // new values and later ones stay at their defaults. The font also stays at its
            // default, because it is only rebuilt after the loop.
            try
            {
                XmlNode node = viewItemNode.SelectSingleNode("iteminfo");
                if (node != null)
                {
                    // The font parts start from the default font, and each font attribute
                    // overrides one part.
                    string family = RecieptFont.FontFamily.Name.ToString();
                    float size = RecieptFont.Size;
                    FontStyle style = RecieptFont.Style;
                    foreach (XmlNode attribute in node.Attributes)
                    {
                        switch (attribute.Name)
                        {
                            case "font-family":
                                family = attribute.Value;
                                break;
                            case "font-size":
                                // en-US matches the writer in SerializeViewItem, so "8.25" parses
                                // the same way under a culture that uses a decimal comma.
                                size = Single.Parse(attribute.Value, new System.Globalization.CultureInfo("en-US"));
                                break;
                            case "font-style":
                                // Parsed as an enum name, which accepts the comma-separated form
                                // FontStyle.ToString writes, such as "Bold, Italic".
                                style = (FontStyle)FontStyle.Parse(typeof(FontStyle), attribute.Value);
                                break;
                            case "line-width":
                                LineWidth = Int32.Parse(attribute.Value);
                                break;
                            case "source-name":
                                SourceName = attribute.Value;
                                DisplayName = SourceName;
                                break;
                            case "source-id":
                                SourceId = new Guid(attribute.Value);
                                break;
                            case "search-mode_simple":
                                SearchModeSimple = Boolean.Parse(attribute.Value);
                                break;
                        }
                    }
                    // Built once from the three parts, so a file that gives only font-size keeps
                    // the default family and style.
                    RecieptFont = new Font(family, size, style);
                }
            }
            catch { }
        }

        private void InitDefaults()
        {
            DataLocation = "";
            // Courier New 8.25 Regular, the same font the properties form's font dialog starts
            // with; the default line width is 500.
            RecieptFont = new Font("Courier New", 8.25f, FontStyle.Regular);
            LineWidth = 500;
            SourceName = "";
            SourceId = Guid.Empty;
            SearchModeSimple = true;
        }

        /// <summary>
        /// Gets and sets the cachecontroller.
        /// </summary>
        public CacheControlBase CacheControl { get; set; }

        /// <summary>
        /// Get the datalocation. 
        /// </summary>
        public string DataLocation { get; protected set; }

        /// <summary>
        /// Get receipts font.
        /// </summary>
        public Font RecieptFont { get; protected set; }

        /// <summary>
        /// Get the deskewed width.
        /// </summary>
        public int LineWidth { get; protected set; }

        /// <summary>
        /// Get the selected transact source.
        /// </summary>
        public string SourceName { get; protected set; }

        /// <summary>
        /// Get the selected transact source id.
        /// </summary>
        public Guid SourceId { get; protected set; }

        /// <summary>
        /// Get or sets the search mode that selected for the transact view item.
        /// </summary>
        public Boolean SearchModeSimple { get; set; }

        public void Dispose()
        {

            // Delegates to the virtual overload, which disposes the receipt font.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {           
            if (RecieptFont != null)
            {
                RecieptFont.Dispose();
            }
        }


        /// <summary>
        /// Updates the properties from the TransactPropertiesControlForm.
        /// </summary>
        public void SetProperties(Guid sourceId, string sourceName, int lineWidth, Font receiptFont)
        {
            // The item takes the given font as its own, and Dispose will later dispose it;
            // DisplayName follows the new source name.
            RecieptFont = receiptFont;
            LineWidth = lineWidth;
            SourceName = sourceName;
            SourceId = sourceId;
            DisplayName = sourceName;
        }

        #region IOfflineViewItem, IPluginExporter members

        public bool IncludeInExport
        {
            get { return true; }
        }

        public void InitializeOffline(string dataDirectory)
        {
            // When no export property is stored for this Id, DataLocation is left as it was.
            // Otherwise the stored path is resolved against dataDirectory.
            var exportProperty = VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.OfflineManager.GetExportProperty(Id);
            if (exportProperty != null)
            {
                DataLocation = OfflineUtil.GetAbsolutePath(exportProperty.GetProperty("DataLocation"), dataDirectory);
            }
        }

        public void SerializeViewItemExport(XmlTextWriter xmlTextWriter, string dataDirectory)
        {
            // Export and offline serialization write the same element; dataDirectory is not used
            // in either case.
            SerializeViewItem(xmlTextWriter);
        }

        public void SerializeViewItemOffline(XmlTextWriter xmlTextWriter, string dataDirectory)
        {
            SerializeViewItem(xmlTextWriter);
        }

        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
            xmlTextWriter.WriteStartElement("iteminfo");
            // Writes every attribute the XML constructor reads, using the same names, so the item
            // round-trips. The font size is formatted with en-US to match the parser.
            xmlTextWriter.WriteAttributeString("font-family", RecieptFont.FontFamily.Name.ToString());
            xmlTextWriter.WriteAttributeString("font-size", RecieptFont.Size.ToString(new System.Globalization.CultureInfo("en-US")));
            xmlTextWriter.WriteAttributeString("font-style", RecieptFont.Style.ToString());
            xmlTextWriter.WriteAttributeString("line-width", LineWidth.ToString());
            xmlTextWriter.WriteAttributeString("source-name", SourceName);
            xmlTextWriter.WriteAttributeString("source-id", SourceId.ToString());
            xmlTextWriter.WriteAttributeString("search-mode_simple", SearchModeSimple.ToString());
            xmlTextWriter.WriteEndElement();
        }
        #endregion
    }
}
