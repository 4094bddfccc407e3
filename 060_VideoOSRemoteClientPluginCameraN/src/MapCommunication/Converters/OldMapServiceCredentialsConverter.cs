namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Converters
{
  /// <summary>
  /// Converter used for converting FROM Credentials namespace
  /// </summary>
  public class OldMapServiceCredentialsConverter : OldMapServiceConverter
  {
    /// <summary>
    /// Converts visual element from Credentials namespace, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="newVisualElement">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToOldVisualElement(object newVisualElement, System.Type stopType)
    {
      // First downward step, Token to Credentials. Unless stopType is the Credentials type, the
      // result goes on to the base Services step.
      if (newVisualElement != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement returnValue = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement();

        VideoOS.EventServer.Communication.Map.Client.VisualElement localVisualElement = (VideoOS.EventServer.Communication.Map.Client.VisualElement)newVisualElement;

        // The virtual ConvertToOldBounds resolves to this class's override, which expects a Token
        // Bounds. The Credentials stop type makes it return before the Services step.
        returnValue.Bounds =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Bounds)
          ConvertToOldBounds(localVisualElement.Bounds, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Bounds));
        returnValue.DisplayXML = localVisualElement.DisplayXML;
        returnValue.ExtensionData = localVisualElement.ExtensionData;
        returnValue.ID =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID)
          ConvertToOldTypeId(localVisualElement.ID, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID));
        returnValue.Name = localVisualElement.Name;
        returnValue.RelationID =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID)
          ConvertToOldTypeId(localVisualElement.RelationID, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID));
        returnValue.Timestamp = localVisualElement.Timestamp;
        returnValue.VisualOwnerID =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID)
          ConvertToOldTypeId(localVisualElement.VisualOwnerID, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID));

        // This is the only stop check in the downward chain. Any stop type other than Credentials
        // ends in a Services object, even an unrelated one, not null.
        if (stopType == returnValue.GetType())
          return returnValue;

        // The Credentials result is passed on because the base step casts its input to the
        // Credentials types.
        return base.ConvertToOldVisualElement(returnValue, stopType);
      }
      return null;
    }

    /// <summary>
    /// Converts visual elements from Credentials namespace, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="newVisualElements">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object[] ConvertToOldVisualElements(object[] newVisualElements, System.Type stopType)
    {
      // Each element is converted to Credentials. The array is returned, or else passed to the
      // base step, which always returns a Services array.
      if (newVisualElements != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement[] returnValue = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement[newVisualElements.Length];
        for (int i = 0; i < returnValue.Length; i++)
          returnValue[i] = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement)ConvertToOldVisualElement(newVisualElements[i], typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement));

        if (stopType == returnValue.GetType())
          return returnValue;

        return base.ConvertToOldVisualElements(returnValue, stopType);
      }
      return null;
    }

    /// <summary>
    /// Converts bounds from Credentials namespace, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="newBounds">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToOldBounds(object newBounds, System.Type stopType)
    {
      if (newBounds != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Bounds returnValue = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Bounds();

        // The input must be a Token Bounds, or the cast throws.
        VideoOS.EventServer.Communication.Map.Client.Bounds localBounds = (VideoOS.EventServer.Communication.Map.Client.Bounds)newBounds;

        returnValue.IsRealGPS = localBounds.IsRealGPS;
        returnValue.ExtensionData = localBounds.ExtensionData;
        // The stop type keeps each position in Credentials form so that it fits this Bounds.
        returnValue.LowerRightPosition =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position)
          ConvertToOldPosition(localBounds.LowerRightPosition, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position));
        returnValue.UpperLeftOrCenterPosition =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position)
          ConvertToOldPosition(localBounds.UpperLeftOrCenterPosition, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position));

        if (stopType == returnValue.GetType())
          return returnValue;

        // The base step rebuilds the Bounds and its positions in Services form.
        return base.ConvertToOldBounds(returnValue, stopType);
      }
      return null;
    }

    /// <summary>
    /// Converts type id from Credentials namespace, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="newTypeId">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToOldTypeId(object newTypeId, System.Type stopType)
    {
      // Copies the Token TypeID fields into Credentials, then passes them down to Services when
      // stopType is not Credentials.
      if (newTypeId != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID returnValue = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID();

        VideoOS.EventServer.Communication.Map.Client.TypeID localTypeId = (VideoOS.EventServer.Communication.Map.Client.TypeID)newTypeId;

        returnValue.ExtensionData = localTypeId.ExtensionData;
        returnValue.ID = localTypeId.ID;
        returnValue.ServerID = localTypeId.ServerID;
        returnValue.Type = localTypeId.Type;

        if (stopType == returnValue.GetType())
          return returnValue;

        return base.ConvertToOldTypeId(returnValue, stopType);
      }
      return null;
    }

    /// <summary>
    /// Converts position from Credentials namespace, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="newPosition">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToOldPosition(object newPosition, System.Type stopType)
    {
      // Position values are copied unchanged. When stopType is not Credentials, the base step
      // makes a Services Position from them.
      if (newPosition != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position returnValue = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position();

        VideoOS.EventServer.Communication.Map.Client.Position localPosition = (VideoOS.EventServer.Communication.Map.Client.Position)newPosition;

        returnValue.Altitude = localPosition.Altitude;
        returnValue.Angle = localPosition.Angle;
        returnValue.ExtensionData = localPosition.ExtensionData;
        returnValue.Latitude = localPosition.Latitude;
        returnValue.Longitude = localPosition.Longitude;

        if (stopType == returnValue.GetType())
          return returnValue;

        return base.ConvertToOldPosition(returnValue, stopType);
      }
      return null;
    }
  }
}
