/*
 * Implements the converter by rebuilding each object field by field into a new instance of the
 * same map or status client type it was cast from. The visual element conversion is the hub. It
 * calls the type-ID conversion three times and the bounds conversion once, and the bounds
 * conversion in turn calls the position conversion twice, so one element becomes a new tree of
 * Bounds, Position and TypeID objects. Every method returns null for null input. A non-null input
 * of the wrong runtime type throws InvalidCastException at the cast.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.Converters
{
    public class OldMapServiceCredentialsConverter : OldConverterBase
    {
        /// <summary>
        /// Plain values (DisplayXML, Name, Timestamp, ExtensionData) are assigned directly; only
        /// nested objects go through the sibling converters. A field added to VisualElement
        /// therefore needs its own assignment here, or it is left at its default.
        /// </summary>
        public override object ConvertToOldVisualElement(object newVisualElement, System.Type stopType)
        {
            if (newVisualElement != null)
            {
                VideoOS.EventServer.Communication.Map.Client.VisualElement visualElement = new VideoOS.EventServer.Communication.Map.Client.VisualElement();
                VideoOS.EventServer.Communication.Map.Client.VisualElement newVisualElem = (VideoOS.EventServer.Communication.Map.Client.VisualElement)newVisualElement;
                visualElement.Bounds = (VideoOS.EventServer.Communication.Map.Client.Bounds)ConvertToOldBounds(newVisualElem.Bounds, typeof(VideoOS.EventServer.Communication.Map.Client.Bounds));
                visualElement.DisplayXML = newVisualElem.DisplayXML;
                visualElement.ExtensionData = newVisualElem.ExtensionData;
                // ID, RelationID and VisualOwnerID each get their own TypeID instance. A null
                // source ID gives a null ID here rather than an exception, because
                // ConvertToOldTypeId returns null for null.
                visualElement.ID = (VideoOS.EventServer.Communication.Map.Client.TypeID)ConvertToOldTypeId(newVisualElem.ID, typeof(VideoOS.EventServer.Communication.Map.Client.TypeID));
                visualElement.Name = newVisualElem.Name;
                visualElement.RelationID = (VideoOS.EventServer.Communication.Map.Client.TypeID)ConvertToOldTypeId(newVisualElem.RelationID, typeof(VideoOS.EventServer.Communication.Map.Client.TypeID));
                visualElement.Timestamp = newVisualElem.Timestamp;
                visualElement.VisualOwnerID = (VideoOS.EventServer.Communication.Map.Client.TypeID)ConvertToOldTypeId(newVisualElem.VisualOwnerID, typeof(VideoOS.EventServer.Communication.Map.Client.TypeID));
                return visualElement;
            }
            return null;
        }

        /// <summary>
        /// Converts element by element into an array of the same length. A null entry stays null,
        /// an empty array gives an empty array, and a null array gives null.
        /// </summary>
        public override object[] ConvertToOldVisualElements(object[] newVisualElements, System.Type stopType)
        {
            if (newVisualElements != null)
            {
                // The array is created as VisualElement[] and returned through the object[] return
                // type, so callers can cast it back to VisualElement[].
                VideoOS.EventServer.Communication.Map.Client.VisualElement[] newVisualElem = new VideoOS.EventServer.Communication.Map.Client.VisualElement[newVisualElements.Length];

                for (int i = 0; i < newVisualElem.Length; i++)
                {
                    newVisualElem[i] = (VideoOS.EventServer.Communication.Map.Client.VisualElement)ConvertToOldVisualElement(newVisualElements[i], typeof(VideoOS.EventServer.Communication.Map.Client.VisualElement));
                }
                return newVisualElem;
            }
            return null;
        }

        /// <summary>
        /// Copies IsRealGPS and ExtensionData, then rebuilds both corner positions. If
        /// LowerRightPosition is null, the new Bounds gets null there while
        /// UpperLeftOrCenterPosition is still converted.
        /// </summary>
        public override object ConvertToOldBounds(object newBounds, System.Type stopType)
        {
            if (newBounds != null)
            {
                VideoOS.EventServer.Communication.Map.Client.Bounds bounds = new VideoOS.EventServer.Communication.Map.Client.Bounds();
                VideoOS.EventServer.Communication.Map.Client.Bounds newBound = (VideoOS.EventServer.Communication.Map.Client.Bounds)newBounds;
                bounds.IsRealGPS = newBound.IsRealGPS;
                bounds.ExtensionData = newBound.ExtensionData;
                bounds.LowerRightPosition = (VideoOS.EventServer.Communication.Map.Client.Position)ConvertToOldPosition(newBound.LowerRightPosition, typeof(VideoOS.EventServer.Communication.Map.Client.Position));
                bounds.UpperLeftOrCenterPosition = (VideoOS.EventServer.Communication.Map.Client.Position)ConvertToOldPosition(newBound.UpperLeftOrCenterPosition, typeof(VideoOS.EventServer.Communication.Map.Client.Position));

                return bounds;
            }
            return null;
        }

        /// <summary>
        /// Copies ID, ServerID, Type and ExtensionData into a fresh TypeID; no field is
        /// transformed.
        /// </summary>
        public override object ConvertToOldTypeId(object newTypeId, System.Type stopType)
        {
            if (newTypeId != null)
            {
                VideoOS.EventServer.Communication.Map.Client.TypeID typeID = new VideoOS.EventServer.Communication.Map.Client.TypeID();
                VideoOS.EventServer.Communication.Map.Client.TypeID newID = (VideoOS.EventServer.Communication.Map.Client.TypeID)newTypeId;
                typeID.ExtensionData = newID.ExtensionData;
                typeID.ID = newID.ID;
                typeID.ServerID = newID.ServerID;
                typeID.Type = newID.Type;
                return typeID;
            }
            return null;
        }

        /// <summary>
        /// Copies all five Position fields (Altitude, Angle, Latitude, Longitude and ExtensionData)
        /// unchanged into a new Position.
        /// </summary>
        public override object ConvertToOldPosition(object newPosition, System.Type stopType)
        {
            if (newPosition != null)
            {
                VideoOS.EventServer.Communication.Map.Client.Position position = new VideoOS.EventServer.Communication.Map.Client.Position();
                VideoOS.EventServer.Communication.Map.Client.Position newPos = (VideoOS.EventServer.Communication.Map.Client.Position)newPosition;
                position.Altitude = newPos.Altitude;
                position.Angle = newPos.Angle;
                position.ExtensionData = newPos.ExtensionData;
                position.Latitude = newPos.Latitude;
                position.Longitude = newPos.Longitude;
                return position;
            }
            return null;
        }

        /// <summary>
        /// Works on the Status client VisualizationState rather than a Map client type, copying
        /// Timestamp, Visualization and ExtensionData.
        /// </summary>
        public override object ConvertToOldVisualizationState(object newVisualizationState, System.Type stopType)
        {
            if (newVisualizationState != null)
            {
                VideoOS.EventServer.Communication.Status.Client.VisualizationState visualizationState = new VideoOS.EventServer.Communication.Status.Client.VisualizationState();
                VideoOS.EventServer.Communication.Status.Client.VisualizationState newVisualizationStateVar = (VideoOS.EventServer.Communication.Status.Client.VisualizationState)newVisualizationState;
                visualizationState.ExtensionData = newVisualizationStateVar.ExtensionData;
                visualizationState.Timestamp = newVisualizationStateVar.Timestamp;
                visualizationState.Visualization = newVisualizationStateVar.Visualization;
                return visualizationState;
            }
            return null;
        }
    }
}
