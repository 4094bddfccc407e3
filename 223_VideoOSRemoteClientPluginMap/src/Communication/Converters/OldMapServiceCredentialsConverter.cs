namespace VideoOS.RemoteClient.Plugin.Map.Communication.Converters
{
    /// <summary>
    /// Field-by-field copy from MapCommandToken/StatusCommandToken types to the
    /// MapCommandCredentials/StatusCommandCredentials types. Every method returns null for null
    /// input, and never reads stopType.
    /// </summary>
    public class OldMapServiceCredentialsConverter : OldConverterBase
    {
        /// <summary>
        /// Throws InvalidCastException when the argument is not a token VisualElement. Nested
        /// bounds and IDs are converted through the other overrides, so null children stay null.
        /// </summary>
        public override object ConvertToOldVisualElement(object newVisualElement, System.Type stopType)
        {
            if (newVisualElement != null)
            {
                VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement visualElement = new VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement();
                VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement newVisualElem = (VideoOS.RemoteClient.Plugin.Map.MapCommandToken.VisualElement)newVisualElement;
                visualElement.Bounds = (VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.Bounds)ConvertToOldBounds(newVisualElem.Bounds, typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.Bounds));
                visualElement.DisplayXML = newVisualElem.DisplayXML;
                // ExtensionData is shared by reference, not copied, so unknown members received by
                // the token service round-trip through the credential type.
                visualElement.ExtensionData = newVisualElem.ExtensionData;
                visualElement.ID = (VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.TypeID)ConvertToOldTypeId(newVisualElem.ID, typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.TypeID));
                visualElement.Name = newVisualElem.Name;
                visualElement.RelationID = (VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.TypeID)ConvertToOldTypeId(newVisualElem.RelationID, typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.TypeID));
                visualElement.Timestamp = newVisualElem.Timestamp;
                visualElement.VisualOwnerID = (VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.TypeID)ConvertToOldTypeId(newVisualElem.VisualOwnerID, typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.TypeID));
                return visualElement;
            }
            return null;
        }

        /// <summary>
        /// The output has the same length and order as the input. Null entries stay null because
        /// ConvertToOldVisualElement returns null for them, and an empty input gives an empty
        /// array.
        /// </summary>
        public override object[] ConvertToOldVisualElements(object[] newVisualElements, System.Type stopType)
        {
            if (newVisualElements != null)
            {
                VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement[] newVisualElem = new VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement[newVisualElements.Length];

                for (int i = 0; i < newVisualElem.Length; i++)
                {
                    newVisualElem[i] = (VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement)ConvertToOldVisualElement(newVisualElements[i], typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.VisualElement));
                }
                return newVisualElem;
            }
            return null;
        }

        /// <summary>
        /// Both corner positions are converted separately. A null corner stays null, and IsRealGPS
        /// is carried over unchanged.
        /// </summary>
        public override object ConvertToOldBounds(object newBounds, System.Type stopType)
        {
            if (newBounds != null)
            {
                VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.Bounds bounds = new VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.Bounds();
                VideoOS.RemoteClient.Plugin.Map.MapCommandToken.Bounds newBound = (VideoOS.RemoteClient.Plugin.Map.MapCommandToken.Bounds)newBounds;
                bounds.IsRealGPS = newBound.IsRealGPS;
                bounds.ExtensionData = newBound.ExtensionData;
                bounds.LowerRightPosition = (VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.Position)ConvertToOldPosition(newBound.LowerRightPosition, typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.Position));
                bounds.UpperLeftOrCenterPosition = (VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.Position)ConvertToOldPosition(newBound.UpperLeftOrCenterPosition, typeof(VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.Position));

                return bounds;
            }
            return null;
        }

        /// <summary>
        /// Throws InvalidCastException unless the argument is a token TypeID. The ID, ServerID and
        /// Type values are assigned as they are, with no change to their format.
        /// </summary>
        public override object ConvertToOldTypeId(object newTypeId, System.Type stopType)
        {
            if (newTypeId != null)
            {
                VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.TypeID typeID = new VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.TypeID();
                VideoOS.RemoteClient.Plugin.Map.MapCommandToken.TypeID newID = (VideoOS.RemoteClient.Plugin.Map.MapCommandToken.TypeID)newTypeId;
                typeID.ExtensionData = newID.ExtensionData;
                typeID.ID = newID.ID;
                typeID.ServerID = newID.ServerID;
                typeID.Type = newID.Type;
                return typeID;
            }
            return null;
        }

        /// <summary>
        /// Coordinates are copied without any rescaling or validation, so out-of-range latitude or
        /// longitude values pass straight through.
        /// </summary>
        public override object ConvertToOldPosition(object newPosition, System.Type stopType)
        {
            if (newPosition != null)
            {
                VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.Position position = new VideoOS.RemoteClient.Plugin.Map.MapCommandCredentials.Position();
                VideoOS.RemoteClient.Plugin.Map.MapCommandToken.Position newPos = (VideoOS.RemoteClient.Plugin.Map.MapCommandToken.Position)newPosition;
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
        /// Uses the status-command namespaces, unlike the other overrides, which use the
        /// map-command ones. Passing a map-command type here throws InvalidCastException.
        /// </summary>
        public override object ConvertToOldVisualizationState(object newVisualizationState, System.Type stopType)
        {
            if (newVisualizationState != null)
            {
                VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials.VisualizationState visualizationState = new VideoOS.RemoteClient.Plugin.Map.StatusCommandCredentials.VisualizationState();
                VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.VisualizationState newVisualizationStateVar = (VideoOS.RemoteClient.Plugin.Map.StatusCommandToken.VisualizationState)newVisualizationState;
                visualizationState.ExtensionData = newVisualizationStateVar.ExtensionData;
                visualizationState.Timestamp = newVisualizationStateVar.Timestamp;
                visualizationState.Visualization = newVisualizationStateVar.Visualization;
                return visualizationState;
            }
            return null;
        }
    }
}
