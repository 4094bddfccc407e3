/*
 * Holds the settings of one transaction view: receipt font, line width, the chosen source, the
 * known sources, named configuration paths and arguments, and the filter and column layouts kept
 * in FilterProperties and ColumnProperties. The XML constructor reads these from the item's
 * iteminfo node, and SerializeViewItem writes the same attribute and child names back, so the two
 * must change together. Reading is lenient: each value sits in its own try block, and a missing or
 * unparsable one leaves the field's default. Some property setters raise the property-changed
 * event; the collection setters do not.
 */
using System;
using System.Xml;
using VideoOS.RemoteClient.Application.Data.Configuration;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;

namespace VideoOS.RemoteClient.Plugin.Transact.Base
{
    /// <summary>
    /// ViewItem object that keeps the receipt display, source, filter and column settings of a transaction view.
    /// </summary>
    public class TransactViewItem : ViewItemBase
    {
        /// <summary>
        /// Null until set; the XML constructor and the SourceName setter also copy it into
        /// DisplayName.
        /// </summary>
        protected string _sourceName = null;
        protected Guid _sourceId = Guid.Empty;
        /// <summary>
        /// Default receipt font; the XML constructor starts from its family, size and style and
        /// replaces only the parts it can read.
        /// </summary>
        protected Font _recieptFont = new Font("Courier New", 8.25f, FontStyle.Regular);
        /// <summary>
        /// Pixel width of a line for items built in code; an item read from XML without a usable
        /// line-width gets characters per line times 8 instead.
        /// </summary>
        protected int _lineWidth = 500;
        /// <summary>
        /// Base for the line-width fallback: with this default of 42, an item whose XML lacks
        /// line-width gets 42 * 8 = 336 pixels, not 500.
        /// </summary>
        protected int _charactersPerLine = 42;

        protected List<String> _sourceNames = new List<string>();
        protected List<Guid> _sourceIds = new List<Guid>();
        /// <summary>
        /// Maps a configuration name to its path, as _confArgs below maps such a name to its
        /// arguments; both are filled from XML by name, so a repeated name keeps its last value.
        /// </summary>
        protected Dictionary<String, String> _path = new Dictionary<string, string>();
        protected Dictionary<String, String> _confArgs = new Dictionary<string, string>();

        /// <summary>
        /// Both are created here, so a new item has empty filters and columns with the
        /// FilterProperties defaults.
        /// </summary>
        protected FilterProperties _fProperties = new FilterProperties();
        protected ColumnProperties _cProperties = new ColumnProperties();
		
        /// <summary>
        /// Gives the item a fresh random identifier.
        /// </summary>
        public TransactViewItem(string name)
            : this(Guid.NewGuid(), name)
        {

        }

        /// <summary>
        /// A new view item of the given identifier, as a content type generates one for a view.
        /// </summary>
        public TransactViewItem(Guid uniqueIdentifier, string name)
            : base(uniqueIdentifier, name)
        {
        }

        /// <summary>
        /// Rebuilds an item from XML written by SerializeViewItem, reading everything from the
        /// iteminfo child node.
        /// </summary>
        public TransactViewItem(XmlNode viewItemNode)
            : base(viewItemNode)
        {
            // These seven lookups are outside any try block: a node with no iteminfo child makes
            // the constructor throw. A missing child list only yields null, which the guarded
            // loops below absorb.
            XmlNode viewItemInfo = viewItemNode.SelectSingleNode("iteminfo");
            XmlNode confArgsList = viewItemInfo.SelectSingleNode("configuration-args");
            XmlNode pathList = viewItemInfo.SelectSingleNode("configuration-path");
            XmlNode sourceNameList = viewItemInfo.SelectSingleNode("source-names");
            XmlNode sourceIdList = viewItemInfo.SelectSingleNode("source-ids");
            XmlNode filterProperties = viewItemInfo.SelectSingleNode("filterproperties");
            XmlNode columnProperties = viewItemInfo.SelectSingleNode("columnproperties");

            // Starts from the default font's parts so each attribute below replaces just its own
            // part; an absent attribute makes the indexer return null and the InnerXml access
            // throw, which its catch swallows.
            String fontFamilyName = _recieptFont.FontFamily.Name.ToString();
            float fontSize = _recieptFont.Size;
            FontStyle fontStyle = _recieptFont.Style;
            try
            {
                fontFamilyName = viewItemInfo.Attributes["font-family"].InnerXml;
            }// default to Courier New
            catch { }
            try
            {
                // Parsed with the en-US culture, as SerializeViewItem writes it, so a size such as
                // 8.25 reads back the same on machines whose culture uses a comma as the decimal
                // separator.
                CultureInfo cInfo = new CultureInfo("en-US");
                fontSize = float.Parse(viewItemInfo.Attributes["font-size"].InnerXml, cInfo);
            }// default to 8.25f
            catch { }
            try
            {
                // Case-sensitive parse of the FontStyle name written by SerializeViewItem; a
                // combined style such as "Bold, Italic" parses back to both flags.
                fontStyle = (FontStyle)Enum.Parse(typeof(FontStyle), viewItemInfo.Attributes["font-style"].InnerXml);
            }// default to regular
            catch { }
            try
            {
                // Built once from the three parts; if the family, size or style is rejected, the
                // default font stays.
                _recieptFont = new Font(fontFamilyName, fontSize, fontStyle);
            }
            catch { }

            try
            {
                // Read before line-width because the line-width fallback below depends on it.
                _charactersPerLine = int.Parse(viewItemInfo.Attributes["characters-per-line"].InnerXml);
            }
            catch { }
            try
            {
                _lineWidth = int.Parse(viewItemInfo.Attributes["line-width"].InnerXml);
            }// default to characters per line * 8
            catch { _lineWidth = _charactersPerLine * 8; }
            try
            {
                _sourceName = viewItemInfo.Attributes["source-name"].InnerXml;
                // Keeps the shown name in step with the source, as the SourceName setter does.
                DisplayName = _sourceName;
            }
            catch { }
            try
            {
                // Guid parsing throws on malformed text, leaving Guid.Empty.
                _sourceId = new Guid(viewItemInfo.Attributes["source-id"].InnerXml);
            }
            catch { }

            // Source names
            _sourceNames.Clear();
            // Each list is cleared first so it holds only what this node lists. One try wraps each
            // whole loop, so the first child without the expected attribute, or with an unparsable
            // id, stops reading but keeps the entries added so far; a missing list node leaves the
            // list empty. Child element names are not checked.
            try
            {
                foreach (XmlNode node in sourceNameList)
                {
                    _sourceNames.Add(node.Attributes["source-name"].InnerXml);
                }
            }
            catch { }

            // Source ids
            _sourceIds.Clear();
            try
            {
                foreach (XmlNode node in sourceIdList)
                {
                    _sourceIds.Add(new Guid(node.Attributes["source-id"].InnerXml));
                }
            }
            catch { }

            // Configuration paths
            _path.Clear();
            try
            {
                foreach (XmlNode node in pathList)
                {
                    // Indexer assignment, not Add, so a repeated configuration-name overwrites the
                    // earlier path instead of throwing.
                    _path[node.Attributes["configuration-name"].InnerXml] = node.Attributes["configuration-path"].InnerXml;
                }
            }
            catch { }

            // Configuration arguments
            _confArgs.Clear();
            try
            {
                foreach (XmlNode node in confArgsList)
                {
                    _confArgs[node.Attributes["configuration-name"].InnerXml] = node.Attributes["configuration-args"].InnerXml;
                }
            }
            catch { }

            // Filter Properties
            try
            {
                // Each filter attribute is read on its own, so one bad value does not stop the
                // others.
                _fProperties.BrowseFreeze = int.Parse(filterProperties.Attributes["browsefreeze"].InnerXml);
            }
            catch { }
            try
            {
                _fProperties.SortColumn = filterProperties.Attributes["sortcolumn"].InnerXml;
            }
            catch { }
            try
            {
                _fProperties.SortDescending = Boolean.Parse(filterProperties.Attributes["sortdescending"].InnerXml);
            }
            catch { }
            try
            {
                // The last argument makes the match ignore case, so text that differs from a
                // member name only in letter case still parses.
                _fProperties.DateTimeFilter = (DateTimeFilterValue)Enum.Parse(typeof(DateTimeFilterValue), filterProperties.Attributes["datetimefilter"].InnerXml, true);// Ignore case
            }
            catch { }
            try
            {
                // Every child of filterproperties is taken as a column filter. Add throws on a
                // repeated column name, and a child without columnname throws too; either ends the
                // loop, keeping the filters read before it.
                _fProperties.ColumnFilters.Clear();
                foreach (XmlNode columnfilter in filterProperties)
                {
                    string columnName = columnfilter.Attributes["columnname"].InnerText;
                    ColumnFilterConditions condition = new ColumnFilterConditions();
                    condition.ColumnName = columnName;
                    foreach (XmlNode filter in columnfilter)
                    {
                        // Only children named filter contribute, and operator and value are
                        // appended together, so index i of CompareOperator pairs with index i of
                        // CompareValue.
                        if (filter != null && filter.Name == "filter")
                        {
                            condition.CompareOperator.Add(filter.Attributes["compareoperator"].InnerText);
                            condition.CompareValue.Add(filter.Attributes["comparevalue"].InnerText);
                        }
                    }
                    _fProperties.ColumnFilters.Add(columnName, condition);
                }
            }
            catch { }

            // Column Properties
            try
            {
                // As with filters, a repeated column name or an unparsable width, position or
                // visible value ends the loop at that column.
                _cProperties.ColumnWidth.Clear();
                _cProperties.VisiblePosition.Clear();
                foreach (XmlNode column in columnProperties)
                {                    
                    string name = column.Attributes["name"].InnerText;
                    _cProperties.ColumnWidth.Add(name, int.Parse(column.Attributes["width"].InnerText));
                    _cProperties.VisiblePosition.Add(name, int.Parse(column.Attributes["visibleposition"].InnerText));
                    _cProperties.Visible.Add(name, bool.Parse(column.Attributes["visible"].InnerText));
                }
            }
            catch { }
        }

        #region ViewItem Overrides

        /// <summary>
        /// Writes one iteminfo element with the same attribute and child names that the XML
        /// constructor reads, which is why this method and that constructor must stay in step.
        /// </summary>
        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
            xmlTextWriter.WriteStartElement("iteminfo");
            xmlTextWriter.WriteAttributeString("font-family", _recieptFont.FontFamily.Name.ToString());
            
            CultureInfo cInfo = new CultureInfo("en-US");
            // Written with the en-US culture, so the constructor's en-US parse reads it back
            // unchanged.
            xmlTextWriter.WriteAttributeString("font-size", _recieptFont.Size.ToString(cInfo));
            // Written in FontStyle's name form, for example "Bold, Italic" for combined flags,
            // which Enum.Parse accepts on reading.
            xmlTextWriter.WriteAttributeString("font-style", _recieptFont.Style.ToString());
            xmlTextWriter.WriteAttributeString("line-width", _lineWidth.ToString());
            xmlTextWriter.WriteAttributeString("source-name", _sourceName);
            xmlTextWriter.WriteAttributeString("source-id", _sourceId.ToString());

            // Source Names
            xmlTextWriter.WriteStartElement("source-names");
            // The child element names here (name, id, path, args) are not checked by the
            // constructor, which reads only their attributes.
            foreach (String sourceName in _sourceNames)
            {
                xmlTextWriter.WriteStartElement("name");
                xmlTextWriter.WriteAttributeString("source-name", sourceName);
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();

            // Source Ids
            xmlTextWriter.WriteStartElement("source-ids");
            foreach (Guid sourceId in _sourceIds)
            {
                xmlTextWriter.WriteStartElement("id");
                xmlTextWriter.WriteAttributeString("source-id", sourceId.ToString());
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();

            // Config path
            xmlTextWriter.WriteStartElement("configuration-path");
            foreach (KeyValuePair<String, String> pair in _path)
            {
                xmlTextWriter.WriteStartElement("path");
                xmlTextWriter.WriteAttributeString("configuration-path", pair.Value);
                xmlTextWriter.WriteAttributeString("configuration-name", pair.Key);
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();
            
            // Config args
            xmlTextWriter.WriteStartElement("configuration-args");
            foreach (KeyValuePair<String, String> pair in _confArgs)
            {
                xmlTextWriter.WriteStartElement("args");
                xmlTextWriter.WriteAttributeString("configuration-args", pair.Value);
                xmlTextWriter.WriteAttributeString("configuration-name", pair.Key);
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();

            // Filter Properties
            xmlTextWriter.WriteStartElement("filterproperties");
            xmlTextWriter.WriteAttributeString("browsefreeze", this.FilterProperties.BrowseFreeze.ToString());
            xmlTextWriter.WriteAttributeString("sortcolumn", this.FilterProperties.SortColumn.ToString());
            xmlTextWriter.WriteAttributeString("sortdescending", this.FilterProperties.SortDescending.ToString());
            // Enum.GetName gives the member name, which the constructor parses back ignoring case.
            xmlTextWriter.WriteAttributeString("datetimefilter", Enum.GetName(typeof(DateTimeFilterValue), this.FilterProperties.DateTimeFilter)); 
            foreach (KeyValuePair<String, ColumnFilterConditions> pair in this.FilterProperties.ColumnFilters)
            {
                xmlTextWriter.WriteStartElement("columnfilter");
                xmlTextWriter.WriteAttributeString("columnname", pair.Key);
                // Loops over CompareOperator and indexes CompareValue with the same i, so each
                // condition needs at least as many values as operators.
                for(int i = 0 ; i < pair.Value.CompareOperator.Count ; i ++)
                {
                    xmlTextWriter.WriteStartElement("filter");
                    xmlTextWriter.WriteAttributeString("compareoperator", pair.Value.CompareOperator[i]);
                    xmlTextWriter.WriteAttributeString("comparevalue", pair.Value.CompareValue[i]);
                    xmlTextWriter.WriteEndElement();
                }
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();

            // Column Properties
            xmlTextWriter.WriteStartElement("columnproperties");
            // Column keys come from VisiblePosition and are looked up in Visible and ColumnWidth,
            // so every column written here must be present in all three dictionaries.
            foreach (KeyValuePair<String, int> pair in this.ColumnProperties.VisiblePosition)
            {
                xmlTextWriter.WriteStartElement("column");
                xmlTextWriter.WriteAttributeString("name", pair.Key);
                xmlTextWriter.WriteAttributeString("visibleposition", pair.Value.ToString());
                xmlTextWriter.WriteAttributeString("visible", this.ColumnProperties.Visible[pair.Key].ToString());
                xmlTextWriter.WriteAttributeString("width", this.ColumnProperties.ColumnWidth[pair.Key].ToString());
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();            
            // Closes iteminfo, which was opened at the start of this method.
            xmlTextWriter.WriteEndElement();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets the font which will be used while rendering the text in the Transact reading.
        /// </summary>
        /// <value>The font to use while rendering the transaction text.</value>
        public virtual Font RecieptFont
        {
            get { return _recieptFont; }
            set
            {
                // Raises the property-changed event after storing the new value; LineWidth,
                // SourceName, SourceId and SourceIds do the same.
                _recieptFont = value;
                FirePropertyChangedEvent();
            }
        }

        /// <summary>
        /// Gets the Line Width, the number of pixels per line to display.
        /// (If the LineWidth is configured, text will be wrapped to the next line when the 
        /// character would run outside of the LineWidth.)
        /// </summary>
        /// <value>The LineWidth.</value>
        public virtual int LineWidth
        {
            get { return this._lineWidth; }
            set
            {
                _lineWidth = value;
                FirePropertyChangedEvent();
            }
        }

        /// <summary>
        /// Gets the source name.
        /// </summary>
        /// <value>The source name of the transaction source to show.</value>
        public virtual String SourceName
        {
            get { return _sourceName; }
            set
            {
                _sourceName = value;
                // Also updates DisplayName, matching what the XML constructor does with
                // source-name.
                DisplayName = _sourceName;
                FirePropertyChangedEvent();
            }
        }

        /// <summary>
        /// Gets the source id.
        /// </summary>
        /// <value>The source id of the transaction source to show.</value>
        public virtual Guid SourceId
        {
            get { return _sourceId; }
            set
            {
                _sourceId = value;
                FirePropertyChangedEvent();
            }
        }

        public virtual List<String> SourceNames
        {
            // Returns the live list; adding to it, or assigning a new list through this setter,
            // raises no property-changed event, unlike SourceIds.
            get { return _sourceNames; }
            set
            {
                _sourceNames = value;
            }
        }

        public virtual List<Guid> SourceIds
        {
            get { return _sourceIds; }
            set
            {
                _sourceIds = value;
                FirePropertyChangedEvent();
            }
        }

        public virtual Dictionary<String, String> Path
        {
            // Returns the live dictionary; edits and replacement raise no property-changed event,
            // and the same holds for ConfArgs, FilterProperties and ColumnProperties.
            get { return _path; }
            set
            {
                _path = value;
            }
        }

        public virtual Dictionary<String, String> ConfArgs
        {
            get { return _confArgs; }
            set
            {
                _confArgs = value;
            }
        }

        public virtual FilterProperties FilterProperties
        {
            get { return _fProperties; }
            set
            {
                _fProperties = value;
            }
        }
        
        public virtual  ColumnProperties ColumnProperties
        {
            get { return _cProperties; }
            set
            {
                _cProperties = value;
            }
        }
        #endregion
    }
}
