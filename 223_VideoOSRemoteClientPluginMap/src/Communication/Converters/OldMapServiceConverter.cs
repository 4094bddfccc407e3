/*
 * Produces copies of map-service data objects. Each public override forwards to a private helper
 * that casts the argument to a client type, builds a new instance of that same type and copies its
 * members across. Nested members go through the sibling private helpers: a visual element pulls in
 * its bounds and type IDs, and bounds pull in their positions. Every helper returns null for a
 * null argument, so missing nested parts stay null instead of failing. An argument of any other
 * runtime type makes the cast throw InvalidCastException.
 */
using System;

namespace VideoOS.RemoteClient.Plugin.Map.Communication.Converters
{
    /// <summary>
    /// The class declares no fields, so its methods depend only on their arguments.
    /// </summary>
    public class OldMapServiceConverter : OldConverterBase
    {
        public override object ConvertToOldVisualElement(object newVisualElement, Type stopType)
        {
            return LocalConvertToOldVisualElement(newVisualElement, stopType);
        }
        
        /// <summary>
        /// Nested parts are converted through the private helpers, not the public overrides. A
        /// subclass that overrides ConvertToOldBounds or ConvertToOldTypeId therefore does not
        /// change how a visual element's bounds or IDs are copied.
        /// </summary>
        private object LocalConvertToOldVisualElement(object newVisualElement, Type stopType)
        {
            if (newVisualElement != null)
            {
                VideoOS.EventServer.Communication.Map.Client.VisualElement result = new VideoOS.EventServer.Communication.Map.Client.VisualElement();

                VideoOS.EventServer.Communication.Map.Client.VisualElement _newVisualElement = (VideoOS.EventServer.Communication.Map.Client.VisualElement)newVisualElement;
                // Bounds is rebuilt by its helper, which also rebuilds both positions, so the copy
                // gets its own Bounds and Position objects.
                result.Bounds = (VideoOS.EventServer.Communication.Map.Client.Bounds)LocalConvertToOldBounds(_newVisualElement.Bounds, typeof(VideoOS.EventServer.Communication.Map.Client.Bounds));
                result.DisplayXML = _newVisualElement.DisplayXML;
                result.ExtensionData = _newVisualElement.ExtensionData;
                // ID, RelationID and VisualOwnerID each get a separate TypeID copy. Any of them
                // that is null, such as an unset RelationID, stays null.
                result.ID = (VideoOS.EventServer.Communication.Map.Client.TypeID)LocalConvertToOldTypeId(_newVisualElement.ID, typeof(VideoOS.EventServer.Communication.Map.Client.TypeID));
                result.Name = _newVisualElement.Name;
                result.RelationID = (VideoOS.EventServer.Communication.Map.Client.TypeID)LocalConvertToOldTypeId(_newVisualElement.RelationID, typeof(VideoOS.EventServer.Communication.Map.Client.TypeID));
                result.Timestamp = _newVisualElement.Timestamp;
                result.VisualOwnerID = (VideoOS.EventServer.Communication.Map.Client.TypeID)LocalConvertToOldTypeId(_newVisualElement.VisualOwnerID, typeof(VideoOS.EventServer.Communication.Map.Client.TypeID));

                return result;
            }
            return null;
        }
        
        public override object[] ConvertToOldVisualElements(object[] newVisualElements, Type stopType)
        {
            return LocalConvertToOldVisualElements(newVisualElements, stopType);
        }
        
        private object[] LocalConvertToOldVisualElements(object[] newVisualElements, Type stopType)
        {
            if (newVisualElements != null)
            {
                // The result keeps the input's length and order. For three inputs with a null in
                // the middle, the output is copy, null, copy. An empty input gives an empty array.
                VideoOS.EventServer.Communication.Map.Client.VisualElement[] result = new VideoOS.EventServer.Communication.Map.Client.VisualElement[newVisualElements.Length];
                for (int Index = 0; Index < result.Length; ++Index)
                {
                    result[Index] = (VideoOS.EventServer.Communication.Map.Client.VisualElement)LocalConvertToOldVisualElement(newVisualElements[Index], typeof(VideoOS.EventServer.Communication.Map.Client.VisualElement));
                }
                // This is a VisualElement[] seen through array covariance, so a caller that stores
                // any other type into it gets ArrayTypeMismatchException.
                object[] returnValue = result;
                return returnValue;
            }
            return null;
        }

        public override object ConvertToOldBounds(object newBounds, Type stopType)
        {
            return LocalConvertToOldBounds(newBounds, stopType);
        }

        private object LocalConvertToOldBounds(object newBounds, Type stopType)
        {
            if (newBounds != null)
            {
                VideoOS.EventServer.Communication.Map.Client.Bounds result = new VideoOS.EventServer.Communication.Map.Client.Bounds();

                VideoOS.EventServer.Communication.Map.Client.Bounds _newBounds = (VideoOS.EventServer.Communication.Map.Client.Bounds)newBounds;
                result.IsRealGPS = _newBounds.IsRealGPS;
                result.ExtensionData = _newBounds.ExtensionData;
                // Each position is converted on its own, and either one may be null and then stays
                // null.
                result.LowerRightPosition = (VideoOS.EventServer.Communication.Map.Client.Position)LocalConvertToOldPosition(_newBounds.LowerRightPosition, typeof(VideoOS.EventServer.Communication.Map.Client.Position));
                result.UpperLeftOrCenterPosition = (VideoOS.EventServer.Communication.Map.Client.Position)LocalConvertToOldPosition(_newBounds.UpperLeftOrCenterPosition, typeof(VideoOS.EventServer.Communication.Map.Client.Position));

                return result;
            }
            return null;
        }

        public override object ConvertToOldTypeId(object newTypeId, Type stopType)
        {
            return LocalConvertToOldTypeId(newTypeId, stopType);
        }

        private object LocalConvertToOldTypeId(object newTypeId, Type stopType)
        {
            if (newTypeId != null)
            {
                // The four members are copied without checks, so an empty or invalid ID passes
                // through unchanged.
                VideoOS.EventServer.Communication.Map.Client.TypeID result = new VideoOS.EventServer.Communication.Map.Client.TypeID();

                VideoOS.EventServer.Communication.Map.Client.TypeID _newTypeId = (VideoOS.EventServer.Communication.Map.Client.TypeID)newTypeId;
                result.ExtensionData = _newTypeId.ExtensionData;
                result.ID = _newTypeId.ID;
                result.ServerID = _newTypeId.ServerID;
                result.Type = _newTypeId.Type;

                return result;
            }
            return null;
        }

        public override object ConvertToOldPosition(object newPosition, Type stopType)
        {
            return LocalConvertToOldPosition(newPosition, stopType);
        }

        private object LocalConvertToOldPosition(object newPosition, Type stopType)
        {
            if (newPosition != null)
            {
                // Latitude, longitude, altitude and angle are copied as plain values, with no
                // range checks or unit conversion.
                VideoOS.EventServer.Communication.Map.Client.Position result = new VideoOS.EventServer.Communication.Map.Client.Position();

                VideoOS.EventServer.Communication.Map.Client.Position _newPosition = (VideoOS.EventServer.Communication.Map.Client.Position)newPosition;
                result.Altitude = _newPosition.Altitude;
                result.Angle = _newPosition.Angle;
                result.ExtensionData = _newPosition.ExtensionData;
                result.Latitude = _newPosition.Latitude;
                result.Longitude = _newPosition.Longitude;

                return result;
            }
            return null;
        }

        public override object ConvertToOldVisualizationState(object newVisualizationState, Type stopType)
        {
            return LocalConvertToOldVisualizationState(newVisualizationState, stopType);
        }

        private object LocalConvertToOldVisualizationState(object newVisualizationState, Type stopType)
        {
            if (newVisualizationState != null)
            {
                // Unlike the other helpers, this one works on the status service's
                // VisualizationState rather than a map type. It copies only the timestamp, the
                // visualization value and the extension data.
                VideoOS.EventServer.Communication.Status.Client.VisualizationState result = new VideoOS.EventServer.Communication.Status.Client.VisualizationState();

                VideoOS.EventServer.Communication.Status.Client.VisualizationState _newVisualizationState = (VideoOS.EventServer.Communication.Status.Client.VisualizationState)newVisualizationState;
                result.ExtensionData = _newVisualizationState.ExtensionData;
                result.Timestamp = _newVisualizationState.Timestamp;
                result.Visualization = _newVisualizationState.Visualization;

                return result;
            }
            return null;
        }
    }
}
