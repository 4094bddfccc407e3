/*
 * Abstract contract for turning map client objects into their older counterparts. Each of the six
 * methods takes and returns untyped values (object or object[]) and also receives a System.Type,
 * so callers must cast the result themselves.
 */
namespace VideoOS.RemoteClient.Plugin.Map.Communication.Converters
{
    public abstract class OldConverterBase
    {
        public abstract object ConvertToOldVisualElement(object newVisualElement, System.Type stopType);
        public abstract object[] ConvertToOldVisualElements(object[] newVisualElements, System.Type stopType);
        public abstract object ConvertToOldBounds(object newBounds, System.Type stopType);
        public abstract object ConvertToOldTypeId(object newTypeId, System.Type stopType);
        public abstract object ConvertToOldPosition(object newPosition, System.Type stopType);
        public abstract object ConvertToOldVisualizationState(object newVisualizationState, System.Type stopType);
    }
}
