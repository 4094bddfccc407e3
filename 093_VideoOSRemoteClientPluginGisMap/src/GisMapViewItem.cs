/*
 * Holds a map view item's settings and the map state carried when the item is dragged. The XmlNode
 * constructor restores the home location, startup position, button visibility and activated map
 * item from stored properties, and reads an "iteminfo" element into DragMapToSmartWallData.
 * SerializeViewItemForDrag writes that same element, from the live map model when the drag
 * workroom has one and from DragMapToSmartWallData otherwise, so the drag data survives being
 * written and read back. CompareContent checks the drag data before deferring to the base
 * comparison.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using VideoOS.RemoteClient.Application.Data.Configuration;
using VideoOS.RemoteClient.Plugin.GisMap.Utils;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapLayers;
using VideoOS.Shared.Gis;
using ValidationExtensions = VideoOS.Utilities.Validation.ValidationExtensions;

namespace VideoOS.RemoteClient.Plugin.GisMap
{
    public class GisMapViewItem : ViewItemBase, IDisposable
    {
        public Guid HomeLocationId
        {
            get { return _homeLocationId; }
            set
            {
                // Only a real change raises FirePropertyChangedEvent and NotifyModified, so
                // assigning the current id again raises neither.
                if (_homeLocationId != value)
                {
                    _homeLocationId = value;
                    FirePropertyChangedEvent();
                    NotifyModified();
                }
            }
        }
        /// <summary>
        /// Stays Guid.Empty unless assigned or read from a stored property that parses as a Guid.
        /// </summary>
        private Guid _homeLocationId = Guid.Empty;

        public bool IsLocationSelectorVisible { get; set; } = true;
        public bool IsBackButtonVisible { get; set; } = true;
        public bool IsHomeButtonVisible { get; set; } = true;
        public string StartupPosition { get; set; }
        public bool IsReCenterButtonVisible { get; set; }

        public Guid ActivatedMapItemId { get; set; }
        /// <summary>
        /// Filled by the XmlNode constructor from the "iteminfo" element. SerializeViewItemForDrag
        /// falls back to it when there is no live model, and CompareContent compares it.
        /// </summary>
        internal MapToSmartWallData DragMapToSmartWallData { get; } = new MapToSmartWallData();

        /// <summary>
        /// Static, so every instance writes the same id under MapIdProperty in SerializeViewItem.
        /// </summary>
        public static Guid MapId { get; } = new Guid("CEA7BCDA-59BA-4EEB-AE20-31198F3BCC54");

        protected override bool IsDirtySupported => true;

        /// <summary>
        /// Element and attribute names of the drag XML. WriteDragXml and WriteLayerXml write them
        /// and the XmlNode constructor reads them, so a name changed on one side only would stop
        /// the data from reading back.
        /// </summary>
        private const string ItemInfoXml = "iteminfo";
        private const string CurrentStartUpPositionProperty = "draggedStartupPosition";
        private const string CurrentScaleProperty = "draggedScale";
        private const string LayersProperty = "draggedLayers";
        private const string LayerProperty = "draggedLayer";
        private const string IdProperty = "draggedId";
        private const string IsVisibleProperty = "draggedIsVisible";

        /// <summary>
        /// Property names passed to GetProperty in the XmlNode constructor and to SetProperty in
        /// SerializeViewItem.
        /// </summary>
        private const string IsLocationSelectorVisiblePropertyName = "IsLocationSelectorVisible";
        private const string IsBackButtonVisiblePropertyName = "IsBackButtonVisible";
        private const string IsHomeButtonVisiblePropertyName = "IsHomeButtonVisible";
        private const string IsRecenterButtonVisiblePropertyName = "IsReCenterButtonVisible";

        private const string StartupPositionProperty = "StartupPosition";
        private const string HomeLocationIdProperty = "HomeLocationId";
        private const string MapIdProperty = nameof(MapId);
        private const string ActivatedMapItemIdProperty = "ActivatedMapItemId";

        public override bool RequiresReloadOnRecorderChange(System.Collections.Generic.ISet<Guid> recorderDeviceIds)
        {
            return false;
        }

        public GisMapViewItem() : this(Guid.NewGuid())
        {
        }

        public GisMapViewItem(Guid uniqueIdentifier) : base(uniqueIdentifier, nameof(GisMapViewItem))
        {
        }

        public GisMapViewItem(XmlNode xmlNode) : base(xmlNode)
        {
            // Each level is read only if the one before it exists: the scale only with a startup
            // position, and the layers only with a scale. An element with draggedStartupPosition
            // but no draggedScale keeps CurrentScale at -1 and the layer list unchanged.
            var itemInfoNode = xmlNode.SelectSingleNode(ItemInfoXml);
            if (itemInfoNode != null)
            {
                var startupPositionProperty = itemInfoNode.Attributes[CurrentStartUpPositionProperty];
                if (startupPositionProperty != null && startupPositionProperty.HasChildNodes)
                {
                    DragMapToSmartWallData.StartupPosition = startupPositionProperty.InnerText;
                    var currentScaleProperty = itemInfoNode.Attributes[CurrentScaleProperty];
                    if (currentScaleProperty != null && currentScaleProperty.HasChildNodes)
                    {
                        DragMapToSmartWallData.CurrentScale = double.Parse(currentScaleProperty.InnerText, CultureInfo.InvariantCulture);
                        var layersNode = itemInfoNode.SelectSingleNode(LayersProperty);
                        var layerNodes = layersNode?.SelectNodes(LayerProperty);
                        if (layerNodes != null)
                        {
                            // Cleared so the list holds only the layers in this element, in
                            // document order.
                            DragMapToSmartWallData.LayerDragInfos.Clear();
                            foreach (XmlNode node in layerNodes)
                            {
                                // A layer whose id is not a Guid or whose visibility is not "True"
                                // or "False" in any case is skipped, and the rest are kept.
                                if (Guid.TryParse(node.Attributes[IdProperty].InnerText, out var id)
                                    && bool.TryParse(node.Attributes[IsVisibleProperty].InnerText, out var isVisible))
                                {
                                    DragMapToSmartWallData.LayerDragInfos.Add(new LayerDragData(id, isVisible));
                                }
                            }
                        }
                    }
                }
            }

            // A present but unparsable value sets Guid.Empty, the same value an absent property
            // leaves in place.
            if (GetProperty(HomeLocationIdProperty) != null)
            {
                if (Guid.TryParse(GetProperty(HomeLocationIdProperty), out Guid homeLocationId))
                {
                    this._homeLocationId = homeLocationId;
                }
                else
                {
                    this._homeLocationId = Guid.Empty; // Default to empty, if home location ID is invalid
                }
            }

            var startupPosition = GetProperty(StartupPositionProperty);
            // Empty or whitespace text leaves StartupPosition null.
            if (!string.IsNullOrWhiteSpace(startupPosition))
            {
                StartupPosition = startupPosition;
            }

            // The defaults true, true, true and false match the property initializers, so missing
            // properties give the same state as a new item.
            IsLocationSelectorVisible = GetPropertyBoolValue(IsLocationSelectorVisiblePropertyName, true);
            IsBackButtonVisible = GetPropertyBoolValue(IsBackButtonVisiblePropertyName, true);
            IsHomeButtonVisible = GetPropertyBoolValue(IsHomeButtonVisiblePropertyName, true);
            IsReCenterButtonVisible = GetPropertyBoolValue(IsRecenterButtonVisiblePropertyName, false);

            var activatedMapItemId = GetProperty(ActivatedMapItemIdProperty);
            if (!string.IsNullOrWhiteSpace(activatedMapItemId))
            {
                // Guid.Parse throws FormatException on non-blank text that is not a Guid.
                ActivatedMapItemId = Guid.Parse(activatedMapItemId);
            }
        }

        /// <summary>
        /// bool.TryParse accepts "true" or "false" in any case, so "False" gives false, while null,
        /// "yes" or "1" give the default.
        /// </summary>
        private bool GetPropertyBoolValue(string propertyString, bool defaultValueIfNullProperty)
        {
            var propertyValue = GetProperty(propertyString);
            var isVisibleParsed = bool.TryParse(propertyValue, out var isVisible);
            var value = isVisibleParsed ? isVisible : defaultValueIfNullProperty;
            return value;
        }

        /// <summary>
        /// Stores MapId and HomeLocationId as properties in the IdString form.
        /// </summary>
        protected override void SerializeViewItem(XmlTextWriter xmlTextWriter)
        {
            SetProperty(MapIdProperty, MapId.IdString());
            SetProperty(HomeLocationIdProperty, HomeLocationId.IdString());
        }

        protected override void SerializeViewItemForDrag(XmlTextWriter xmlTextWriter)
        {
            // The model is taken from the content holder of DragWorkroom, cast to
            // GisMapContentHolder. With no drag workroom the model stays null and the stored drag
            // data is written.
            IGisMapModel model = null;
            if(DragWorkroom != null)
            {
                var holder = (GisMapContentHolder)GetContentHolder(DragWorkroom);
                model = holder.MapModel;
            }
          
            if(model != null)
            {
                // The live model wins: its current location, scale and layers describe the map as
                // it is shown now.
                WriteDragXml(xmlTextWriter, (GisPoint)model.Settings.CurrentLocation, model.Settings.CurrentScale, model.Layers, model.Layers.Any());
            }
            else
            {
                WriteDragXml(xmlTextWriter, new GisPoint(DragMapToSmartWallData.StartupPosition), DragMapToSmartWallData.CurrentScale, DragMapToSmartWallData.LayerDragInfos, DragMapToSmartWallData.LayerDragInfos.Any());
            }
        }


        /// <summary>
        /// layers is typed object so LayersCollection and List&lt;LayerDragData&gt; share one
        /// writer. The output is &lt;iteminfo draggedStartupPosition=".."
        /// draggedScale=".."&gt;&lt;draggedLayers&gt;&lt;draggedLayer draggedId=".."
        /// draggedIsVisible="True"/&gt;...&lt;/draggedLayers&gt;&lt;/iteminfo&gt;, and
        /// draggedLayers is left out when anyLayers is false.
        /// </summary>
        private void WriteDragXml(XmlTextWriter xmlTextWriter, GisPoint currentLocation, double currentScale, object layers, bool anyLayers)
        {
            xmlTextWriter.WriteStartElement(ItemInfoXml);
            xmlTextWriter.WriteAttributeString(CurrentStartUpPositionProperty, currentLocation.ToString());
            xmlTextWriter.WriteAttributeString(CurrentScaleProperty, currentScale.ToString(CultureInfo.InvariantCulture));
            // For any other type of layers, an empty draggedLayers element is written.
            if (anyLayers)
            {
                xmlTextWriter.WriteStartElement(LayersProperty);
                if (layers is LayersCollection layersCollection)
                {
                    WriteLayersXml(xmlTextWriter, layersCollection);
                }
                else if(layers is System.Collections.Generic.List<LayerDragData> layerDragData)
                {
                    WriteLayersXml(xmlTextWriter, layerDragData);
                }
                xmlTextWriter.WriteEndElement();
            }
            xmlTextWriter.WriteEndElement();
        }
        /// <summary>
        /// Both overloads write the same draggedLayer elements. bool.ToString gives "True" or
        /// "False", which bool.TryParse in the XmlNode constructor accepts.
        /// </summary>
        private void WriteLayersXml(XmlTextWriter xmlTextWriter, LayersCollection layers)
        {
            foreach (var layer in layers)
            {
                WriteLayerXml(xmlTextWriter, layer.Id.ToString(), layer.IsVisible.ToString());
            }
        }

        private void WriteLayersXml(XmlTextWriter xmlTextWriter, System.Collections.Generic.List<LayerDragData> layers)
        {
            foreach (var layer in layers)
            {
                WriteLayerXml(xmlTextWriter, layer.Id.ToString(), layer.IsVisible.ToString());
            }
        }

        private void WriteLayerXml(XmlTextWriter xmlTextWriter, string id, string isVisible)
        {
            xmlTextWriter.WriteStartElement(LayerProperty);
            xmlTextWriter.WriteAttributeString(IdProperty, id);
            xmlTextWriter.WriteAttributeString(IsVisibleProperty, isVisible);
            xmlTextWriter.WriteEndElement();
        }

        /// <summary>
        /// Two map items differ when scale, layer count or startup position differ, or when layers
        /// at the same index differ in visibility. Layer ids are not compared. Items that pass, and
        /// any item that is not a GisMapViewItem, are decided by the base comparison.
        /// </summary>
        protected override bool CompareContent(PropertyClass viewItem)
        {
            var gmViewItem = viewItem as GisMapViewItem;
            if (gmViewItem != null)
            {
                var otherInfo = gmViewItem.DragMapToSmartWallData;
                if (DragMapToSmartWallData.CurrentScale != otherInfo.CurrentScale || 
                    DragMapToSmartWallData.LayerDragInfos.Count != otherInfo.LayerDragInfos.Count ||
                    !DragMapToSmartWallData.StartupPosition.Equals(otherInfo.StartupPosition))
                {
                    return false;
                }
                if(DragMapToSmartWallData.LayerDragInfos.Count == otherInfo.LayerDragInfos.Count)
                {
                    for (int index = 0; index < DragMapToSmartWallData.LayerDragInfos.Count; index++)
                    {
                        var layerDragData = DragMapToSmartWallData.LayerDragInfos[index];
                        if (layerDragData.IsVisible != otherInfo.LayerDragInfos[index].IsVisible)
                        {
                            return false;
                        }
                    }
                }
            }
            return base.CompareContent(viewItem);
        }

        #region IDisposable

        private bool _disposed;

        /// <summary>
        /// Only sets _disposed. Later calls return at once, so Dispose may be called more than
        /// once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }
            _disposed = true;
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
