/*
 * Holds the settings of a search view: time scope, selected cameras, result selection, layout
 * sizes and template choice, each set through SetProperty. Serialize writes them as attributes and
 * child elements of one CentralizedSearchInfo element, and Deserialize reads that element back
 * from a parent node, so both depend on the key constants below. A flag passed to Serialize
 * decides whether the session-only values (time range, definitions, template, details pane,
 * partial results, result selection) are included. Item size, preview width, object indication,
 * ordering and camera selection are written whenever they hold a value, whatever the flag.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using System.Xml.XPath;

namespace VideoOS.RemoteClient.Application.Data.States
{
    public class CentralizedSearchState : StateBase
    {
        /// <summary>
        /// Name of the single element Serialize opens and Deserialize looks up as a direct child of
        /// the node it is given.
        /// </summary>
        private const string CentralizedSearchInfo = "CentralizedSearchInfo";
        private const string ScopeDurationTypeKey = "scopeDurationType";
        private const string FromTimeUtcKey = "fromTimeUtc";
        private const string ToTimeUtcKey = "toTimeUtc";
        private const string SelectedCameraItemsKey = "SelectedCameraItems";
        private const string CameraItemKey = "CameraItem";
        private const string CameraItemIdKey = "id";
        private const string ItemSizeIndexKey = "itemSizeIndex";
        private const string PreviewPaneWidthKey = "previewPaneWidth";
        private const string SelectedObjectIndicationKey = "selectedObjectIndication";
        private const string SelectedOrderResultsByKey = "selectedOrderResultsBy";
        private const string SelectedSearchDefinitionsKey = "SelectedSearchDefinitions";
        private const string SelectedSearchResultsKey = "SelectedSearchResults";
        private const string SelectionItemKey = "SelectionItem";
        private const string SelectionItemIdKey = "id";
        private const string SelectedSearchTemplateKey = "SelectedSearchTemplate";
        private const string SelectedSearchTemplateDirtyKey = "SelectedSearchTemplateDirty";
        private const string SelectedDetailsPaneKey = "SelectedDetailsPaneIndex";
        private const string SelectedSearchResultCombineTypeKey = "SelectedSearchResultCombineTypeIndex";
        private const string ShowPartialResultsKey = "ShowPartialResults";

        /// <summary>
        /// ItemSizeIndex and PreviewPaneWidth start at 2 and 530, so they are written even if never
        /// assigned; the other nullable fields start null and Serialize skips them until set.
        /// </summary>
        private double? _itemSizeIndex = 2;
        private double? _previewPaneWidth = 530;
        private int? _scopeDurationType;
        /// <summary>
        /// FromTimeUtc and ToTimeUtc are stored as raw Ticks and rebuilt with DateTimeKind.Utc, so
        /// only the tick count survives a round trip, not the original Kind.
        /// </summary>
        private DateTime? _fromTimeUtc;
        private DateTime? _toTimeUtc;
        private int? _selectedObjectIndication;
        private int? _selectedOrderResultsBy;
        private string _selectedSearchDefinitions;
        /// <summary>
        /// Null means no result selection is written; an empty list still writes an empty
        /// SelectedSearchResults element.
        /// </summary>
        private List<Guid> _selectedSearchResults;
        private string _selectedSearchTemplate;
        private bool? _selectedSearchtemplateDirty;
        private int? _selectedDetailsPaneIndex;
        private bool? _showPartialResults;
        /// <summary>
        /// Same null-versus-empty rule as _selectedSearchResults, but this list is written whether
        /// or not the session-only flag is set.
        /// </summary>
        private List<Guid> _selectedCameraIds;
        public int? ScopeDurationType
        {
            get { return _scopeDurationType; }
            set { SetProperty(ref _scopeDurationType, value); }
        }
        public DateTime? FromTimeUtc
        {
            get { return _fromTimeUtc; }
            set { SetProperty(ref _fromTimeUtc, value); }
        }
        public DateTime? ToTimeUtc
        {
            get { return _toTimeUtc; }
            set { SetProperty(ref _toTimeUtc, value); }
        }
        public List<Guid> SelectedCameraIds
        {
            get { return _selectedCameraIds; }
            set { SetProperty(ref _selectedCameraIds, value); }
        }
        public double? ItemSizeIndex
        {
            get { return _itemSizeIndex; }
            set { SetProperty(ref _itemSizeIndex, value); }
        }
        public double? PreviewPaneWidth
        {
            get { return _previewPaneWidth; }
            set { SetProperty(ref _previewPaneWidth, value); }
        }
        public int? SelectedObjectIndication
        {
            get { return _selectedObjectIndication; }
            set { SetProperty(ref _selectedObjectIndication, value); }
        }
        public int? SelectedOrderResultsBy
        {
            get { return _selectedOrderResultsBy; }
            set { SetProperty(ref _selectedOrderResultsBy, value); }
        }
        public string SelectedSearchDefinitions
        {
            get { return _selectedSearchDefinitions; }
            set { SetProperty(ref _selectedSearchDefinitions, value); }
        }
        public List<Guid> SelectedSearchResults
        {
            get { return _selectedSearchResults; }
            set { SetProperty(ref _selectedSearchResults, value); }
        }
        public string SelectedSearchTemplate
        {
            get { return _selectedSearchTemplate; }
            set { SetProperty(ref _selectedSearchTemplate, value); }
        }
        public bool? SelectedSearchTemplateDirty
        {
            get { return _selectedSearchtemplateDirty; }
            set { SetProperty(ref _selectedSearchtemplateDirty, value); }
        }
        public int? SelectedDetailsPaneIndex
        {
            get { return _selectedDetailsPaneIndex; }
            set { SetProperty(ref _selectedDetailsPaneIndex, value); }
        }
        internal override SerializedType SerializedType => SerializedType.LocalMachineUserServer;
        public bool? ShowPartialResults
        {
            get { return _showPartialResults; }
            set { SetProperty(ref _showPartialResults, value); }
        }
        /// <summary>
        /// Passes StateTypes.CentralizedSearchState to the base; fields keep their initializer
        /// values until Deserialize or a setter changes them.
        /// </summary>
        public CentralizedSearchState() : base(StateTypes.CentralizedSearchState)
        {
        }

        /// <summary>
        /// Every attribute is written before any child element because XmlWriter only accepts
        /// attributes while the start tag is open; moving the SelectedCameraItems block above an
        /// attribute write would make that write throw InvalidOperationException.
        /// </summary>
        public override void Serialize(XmlWriter writer, bool includePropertiesNotPersistedBetweenSessions)
        {
            writer.WriteStartElement(CentralizedSearchInfo);
            // Written on every call, but Deserialize never reads it.
            writer.WriteAttributeString("Version", "1.0");
            // With the flag false these attributes are left out, and a later Deserialize of that
            // output leaves the matching properties as they already were.
            if (includePropertiesNotPersistedBetweenSessions)
            {
                if (ScopeDurationType.HasValue)
                {
                    writer.WriteAttributeString(ScopeDurationTypeKey, ScopeDurationType.Value.ToString(CultureInfo.InvariantCulture));
                }
                if (FromTimeUtc.HasValue)
                {
                    // Written as the tick count, e.g. one second past DateTime.MinValue becomes
                    // 10000000.
                    writer.WriteAttributeString(FromTimeUtcKey, FromTimeUtc.Value.Ticks.ToString(CultureInfo.InvariantCulture));
                }
                if (ToTimeUtc.HasValue)
                {
                    writer.WriteAttributeString(ToTimeUtcKey, ToTimeUtc.Value.Ticks.ToString(CultureInfo.InvariantCulture));
                }
                // Null or whitespace-only text produces no attribute, so Deserialize leaves the
                // property unchanged.
                if (!string.IsNullOrWhiteSpace(SelectedSearchDefinitions))
                {
                    writer.WriteAttributeString(SelectedSearchDefinitionsKey, SelectedSearchDefinitions);
                }
                if (!string.IsNullOrWhiteSpace(SelectedSearchTemplate))
                {
                    writer.WriteAttributeString(SelectedSearchTemplateKey, SelectedSearchTemplate);
                }
                if (SelectedSearchTemplateDirty.HasValue)
                {
                    // bool.ToString yields "True" or "False", which bool.TryParse in Deserialize
                    // accepts.
                    writer.WriteAttributeString(SelectedSearchTemplateDirtyKey, SelectedSearchTemplateDirty.Value.ToString(CultureInfo.InvariantCulture));
                }
                if (SelectedDetailsPaneIndex.HasValue)
                {
                    writer.WriteAttributeString(SelectedDetailsPaneKey, SelectedDetailsPaneIndex.Value.ToString(CultureInfo.InvariantCulture));
                }
                if (ShowPartialResults.HasValue)
                {
                    writer.WriteAttributeString(ShowPartialResultsKey, ShowPartialResults.Value.ToString(CultureInfo.InvariantCulture));
                }
            }

            // Invariant culture fixes the decimal point, so 2.5 is written as "2.5" even on a
            // comma-decimal locale and parses back the same way.
            if (ItemSizeIndex.HasValue)
            {
                writer.WriteAttributeString(ItemSizeIndexKey, ItemSizeIndex.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (PreviewPaneWidth.HasValue)
            {
                writer.WriteAttributeString(PreviewPaneWidthKey, PreviewPaneWidth.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (SelectedObjectIndication.HasValue)
            {
                writer.WriteAttributeString(SelectedObjectIndicationKey, SelectedObjectIndication.Value.ToString(CultureInfo.InvariantCulture));
            }
            if (SelectedOrderResultsBy.HasValue)
            {
                writer.WriteAttributeString(SelectedOrderResultsByKey, SelectedOrderResultsBy.Value.ToString(CultureInfo.InvariantCulture));
            }

            // Each id becomes a CameraItem child with the Guid in its id attribute; duplicates are
            // written as they appear.
            if (SelectedCameraIds != null)
            {
                writer.WriteStartElement(SelectedCameraItemsKey);
                foreach (Guid selectedCameraId in SelectedCameraIds)
                {
                    writer.WriteStartElement(CameraItemKey);
                    writer.WriteAttributeString(CameraItemIdKey, selectedCameraId.ToString());
                    writer.WriteEndElement();
                }

                writer.WriteEndElement();
            }
            // A child element like the camera list, so it must follow every attribute write; it is
            // written only with the session flag.
            if (includePropertiesNotPersistedBetweenSessions)
            {
                if (SelectedSearchResults != null)
                {
                    writer.WriteStartElement(SelectedSearchResultsKey);
                    foreach (Guid searchResultId in SelectedSearchResults)
                    {
                        writer.WriteStartElement(SelectionItemKey);
                        writer.WriteAttributeString(SelectionItemIdKey, searchResultId.ToString());
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
            }
            // Closes CentralizedSearchInfo; any enclosing element belongs to the caller.
            writer.WriteEndElement();
        }

        /// <summary>
        /// Each value is read on its own: a missing attribute or one that fails to parse leaves
        /// that property as it was, so a partial element updates only what it contains.
        /// </summary>
        public override void Deserialize(XmlNode xmlNode)
        {
            try
            {
                // A null node or one without a CentralizedSearchInfo child returns here, which
                // also skips the IsDirty reset at the end.
                if (xmlNode == null) return;
                XmlNode centralizedSearchNode = xmlNode.SelectSingleNode(CentralizedSearchInfo);
                if (centralizedSearchNode == null) return;
                // Integers parse with invariant culture; text such as "abc" or a value beyond int
                // range fails TryParse and is ignored.
                if (TryGetAttributeValue(centralizedSearchNode, ScopeDurationTypeKey, out var scopeDurationTypeString) &&
                    int.TryParse(scopeDurationTypeString, NumberStyles.Integer, CultureInfo.InvariantCulture, out int scopeDurationType))
                {
                    ScopeDurationType = scopeDurationType;
                }

                // A tick count of 0 yields DateTime.MinValue with Kind Utc; a count that fits a
                // long but lies outside the DateTime range makes the constructor throw
                // ArgumentOutOfRangeException out of Deserialize.
                if (TryGetAttributeValue(centralizedSearchNode, FromTimeUtcKey, out var fromTimeUtcString) && 
                    long.TryParse(fromTimeUtcString, out long fromTimeTicks))
                {
                    FromTimeUtc = new DateTime(fromTimeTicks, DateTimeKind.Utc);
                }
                if (TryGetAttributeValue(centralizedSearchNode, ToTimeUtcKey, out var toTimeUtcString) && 
                    long.TryParse(toTimeUtcString, out long toTimeTicks))
                {
                    ToTimeUtc = new DateTime(toTimeTicks, DateTimeKind.Utc);
                }
                // Doubles use NumberStyles.Float with invariant culture, so "530.5" parses but
                // "530,5" fails and the current value stays.
                if (TryGetAttributeValue(centralizedSearchNode, ItemSizeIndexKey, out var itemSizeString) && 
                    double.TryParse(itemSizeString, NumberStyles.Float, CultureInfo.InvariantCulture, out double itemSizeIndex))
                {
                    ItemSizeIndex = itemSizeIndex;
                }
                if (TryGetAttributeValue(centralizedSearchNode, PreviewPaneWidthKey, out var previewPaneWidthString) &&
                    double.TryParse(previewPaneWidthString, NumberStyles.Float, CultureInfo.InvariantCulture, out double previewPaneWidth))
                {
                    PreviewPaneWidth = previewPaneWidth;
                }
                if (TryGetAttributeValue(centralizedSearchNode, SelectedObjectIndicationKey, out var selectedObjectIndicationString) &&
                    int.TryParse(selectedObjectIndicationString, NumberStyles.Integer, CultureInfo.InvariantCulture, out int selectedObjectIndication))
                {
                    SelectedObjectIndication = selectedObjectIndication;
                }
                if (TryGetAttributeValue(centralizedSearchNode, SelectedOrderResultsByKey, out var selectedSearchResultCombineTypeString) &&
                    int.TryParse(selectedSearchResultCombineTypeString, NumberStyles.Integer, CultureInfo.InvariantCulture, out int selectedOrderResultsBy))
                {
                    SelectedOrderResultsBy = selectedOrderResultsBy;
                }
                // The definitions text is taken as-is, with no parsing.
                if (TryGetAttributeValue(centralizedSearchNode, SelectedSearchDefinitionsKey, out var selectedSearchDefinitions))
                {
                    SelectedSearchDefinitions = selectedSearchDefinitions;
                }
                // If SelectedSearchResults is absent, the null-conditional leaves the list null
                // and the current selection is kept; if present but empty, the selection becomes
                // an empty list.
                XmlNode selectedSearchResultsNode = centralizedSearchNode.SelectSingleNode(SelectedSearchResultsKey);
                var searchResultNodeChildNodes = selectedSearchResultsNode?.SelectNodes(SelectionItemKey);
                if (searchResultNodeChildNodes != null)
                {
                    List<Guid> selectedItemIds = new List<Guid>();
                    // Only SelectionItem children with a parseable Guid id are kept; the rest are
                    // skipped silently.
                    foreach (XmlNode selectionItemNode in searchResultNodeChildNodes.OfType<XmlNode>())
                    {
                        if (TryGetAttributeValue(selectionItemNode, SelectionItemIdKey, out var selectionItemIdString) &&
                            Guid.TryParse(selectionItemIdString, out var selectItemId))
                        {
                            selectedItemIds.Add(selectItemId);
                        }
                    }

                    // Duplicates are removed in first-seen order, e.g. A, B, A becomes A, B.
                    SelectedSearchResults = selectedItemIds.Distinct().ToList();
                }
                if (TryGetAttributeValue(centralizedSearchNode, SelectedSearchTemplateKey, out var selectedSearchTemplate))
                {
                    SelectedSearchTemplate = selectedSearchTemplate;
                }
                if (TryGetAttributeValue(centralizedSearchNode, SelectedSearchTemplateDirtyKey, out var selectedSearchTemplateDirty) && 
                    bool.TryParse(selectedSearchTemplateDirty, out bool selectedSearchTemplateDirtyBool))
                {
                    SelectedSearchTemplateDirty = selectedSearchTemplateDirtyBool;
                }
                if (TryGetAttributeValue(centralizedSearchNode, SelectedDetailsPaneKey, out var selectedDetailsPaneString) && 
                    int.TryParse(selectedDetailsPaneString, out int selectedDetailsPaneInt))
                {
                    SelectedDetailsPaneIndex = selectedDetailsPaneInt;
                }
                if (TryGetAttributeValue(centralizedSearchNode, ShowPartialResultsKey, out var showPartialResultsString) &&
                    bool.TryParse(showPartialResultsString, out bool showPartialResultsBool))
                {
                    ShowPartialResults = showPartialResultsBool;
                }
                // Camera ids come from every child of SelectedCameraItems, not only CameraItem
                // elements; any child whose id attribute parses as a Guid counts.
                XmlNode selectedCameraItemNodes = centralizedSearchNode.SelectSingleNode(SelectedCameraItemsKey);
                if (selectedCameraItemNodes != null)
                {
                    List<Guid> selectedItemIds = new List<Guid>();
                    foreach (XmlNode cameraItemChildNode in selectedCameraItemNodes.ChildNodes)
                    {
                        if (TryGetAttributeValue(cameraItemChildNode, CameraItemIdKey, out var cameraItemIdString) &&
                            Guid.TryParse(cameraItemIdString, out var selectItemId))
                        {
                            selectedItemIds.Add(selectItemId);
                        }
                    }

                    // Unlike search results, duplicates are kept.
                    SelectedCameraIds = selectedItemIds;
                }
            }
            catch (XPathException)
            {
            }

            // Also runs after a swallowed XPathException, leaving the state marked not dirty with
            // whatever properties were set before the failure.
            IsDirty = false;
        }

        internal override void LoadOfflineDefaults()
        {
        }

        /// <summary>
        /// MemberwiseClone is shallow: the clone shares the SelectedCameraIds and
        /// SelectedSearchResults lists, so editing a list's contents affects both, while assigning
        /// a new list to one does not.
        /// </summary>
        public override object Clone()
        {
            return (MemberwiseClone());
        }
    }
}
