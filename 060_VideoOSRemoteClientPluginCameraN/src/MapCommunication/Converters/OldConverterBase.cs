namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Converters
{
  /// <summary>
  /// Base class for converter from current versions to older implementations
  /// </summary>
  public abstract class OldConverterBase
  {
    /// <summary>
    /// Converts visual element from current versions to older implementations, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="newVisualElement">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public abstract object ConvertToOldVisualElement(object newVisualElement, System.Type stopType);

    /// <summary>
    /// Converts visual elements from current versions to older implementations, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="newVisualElements">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public abstract object[] ConvertToOldVisualElements(object[] newVisualElements, System.Type stopType);

    /// <summary>
    /// Converts bounds from current versions to older implementations, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="newBounds">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public abstract object ConvertToOldBounds(object newBounds, System.Type stopType);

    /// <summary>
    /// Converts type id from current versions to older implementations, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="newTypeId">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public abstract object ConvertToOldTypeId(object newTypeId, System.Type stopType);

    /// <summary>
    /// Converts position from current versions to older implementations, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="newPosition">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public abstract object ConvertToOldPosition(object newPosition, System.Type stopType);
  }
}
