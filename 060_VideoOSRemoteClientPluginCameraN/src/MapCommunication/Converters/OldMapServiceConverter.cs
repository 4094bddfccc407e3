namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Converters
{
  /// <summary>
  /// Converter used for converting FROM Services namespace
  /// </summary>
  public class OldMapServiceConverter : OldConverterBase
  {
    /// <summary>
    /// Converts visual element from Services namespace, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="newVisualElement">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToOldVisualElement(object newVisualElement, System.Type stopType)
    {
      return LocalConvertToOldVisualElement(newVisualElement, stopType);
    }
    /// <summary>
    /// Last step of the downward chain, Credentials to Services. stopType is ignored here and the
    /// Services object is always returned for non-null input.
    /// </summary>
    object LocalConvertToOldVisualElement(object newVisualElement, System.Type stopType)
    {
      if (newVisualElement != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.VisualElement returnValue = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.VisualElement();

        // The input must be a Credentials VisualElement, or the cast throws.
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement localVisualElement = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement)newVisualElement;

        // Bounds goes through the private Bounds converter, so a null Bounds stays null.
        returnValue.Bounds =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Bounds)
          LocalConvertToOldBounds(localVisualElement.Bounds, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Bounds));
        returnValue.DisplayXML = localVisualElement.DisplayXML;
        // ExtensionData is assigned by reference and shared with the source.
        returnValue.ExtensionData = localVisualElement.ExtensionData;
        returnValue.ID =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID)
          LocalConvertToOldTypeId(localVisualElement.ID, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID));
        returnValue.Name = localVisualElement.Name;
        returnValue.RelationID =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID)
          LocalConvertToOldTypeId(localVisualElement.RelationID, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID));
        returnValue.Timestamp = localVisualElement.Timestamp;
        returnValue.VisualOwnerID =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID)
          LocalConvertToOldTypeId(localVisualElement.VisualOwnerID, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID));

        return returnValue;
      }
      return null;
    }

    /// <summary>
    /// Converts visual elements from Services namespace, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="newVisualElements">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object[] ConvertToOldVisualElements(object[] newVisualElements, System.Type stopType)
    {
      return LocalConvertToOldVisualElements(newVisualElements, stopType);
    }
    /// <summary>
    /// A null array gives null. Otherwise the result is always a Services array of the same length,
    /// with null entries kept as null.
    /// </summary>
    object[] LocalConvertToOldVisualElements(object[] newVisualElements, System.Type stopType)
    {
      if (newVisualElements != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.VisualElement[] returnValue = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.VisualElement[newVisualElements.Length];
        for (int i = 0; i < returnValue.Length; i++)
          returnValue[i] = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.VisualElement)LocalConvertToOldVisualElement(newVisualElements[i], typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.VisualElement));

        return returnValue;
      }
      return null;
    }

    /// <summary>
    /// Converts bounds from Services namespace, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="newBounds">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToOldBounds(object newBounds, System.Type stopType)
    {
      return LocalConvertToOldBounds(newBounds, stopType);
    }
    /// <summary>
    /// Converts a Credentials Bounds and its two positions into Services; a null position stays
    /// null.
    /// </summary>
    object LocalConvertToOldBounds(object newBounds, System.Type stopType)
    {
      if (newBounds != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Bounds returnValue = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Bounds();

        // The input must be a Credentials Bounds, or the cast throws.
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Bounds localBounds = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Bounds)newBounds;

        returnValue.IsRealGPS = localBounds.IsRealGPS;
        returnValue.ExtensionData = localBounds.ExtensionData;
        returnValue.LowerRightPosition =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Position)
          LocalConvertToOldPosition(localBounds.LowerRightPosition, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Position));
        returnValue.UpperLeftOrCenterPosition =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Position)
          LocalConvertToOldPosition(localBounds.UpperLeftOrCenterPosition, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Position));

        return returnValue;
      }
      return null;
    }

    /// <summary>
    /// Converts type id Services namespace, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="newTypeId">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToOldTypeId(object newTypeId, System.Type stopType)
    {
      return LocalConvertToOldTypeId(newTypeId, stopType);
    }
    /// <summary>
    /// Copies ID, ServerID, Type and ExtensionData as they are; stopType is not checked.
    /// </summary>
    object LocalConvertToOldTypeId(object newTypeId, System.Type stopType)
    {
      if (newTypeId != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID returnValue = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID();

        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID localTypeId = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID)newTypeId;

        returnValue.ExtensionData = localTypeId.ExtensionData;
        returnValue.ID = localTypeId.ID;
        returnValue.ServerID = localTypeId.ServerID;
        returnValue.Type = localTypeId.Type;

        return returnValue;
      }
      return null;
    }

    /// <summary>
    /// Converts position from Services namespace, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="newPosition">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToOldPosition(object newPosition, System.Type stopType)
    {
      return LocalConvertToOldPosition(newPosition, stopType);
    }
    /// <summary>
    /// Position values are copied unchanged into the Services type.
    /// </summary>
    object LocalConvertToOldPosition(object newPosition, System.Type stopType)
    {
      if (newPosition != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Position returnValue = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Position();

        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position localPosition = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position)newPosition;

        returnValue.Altitude = localPosition.Altitude;
        returnValue.Angle = localPosition.Angle;
        returnValue.ExtensionData = localPosition.ExtensionData;
        returnValue.Latitude = localPosition.Latitude;
        returnValue.Longitude = localPosition.Longitude;

        return returnValue;
      }
      return null;
    }
  }
}
