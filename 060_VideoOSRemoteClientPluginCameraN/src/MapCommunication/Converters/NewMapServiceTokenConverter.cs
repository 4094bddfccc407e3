namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Converters
{
  /// <summary>
  /// Converter used for converting TO namespace Token types
  /// </summary>
  public class NewMapServiceTokenConverter : NewConverterBase
  {
    /// <summary>
    /// Converts visual element to token namespace type, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="oldVisualElement">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToNewVisualElement(object oldVisualElement, System.Type stopType)
    {
      // The public override forwards to the private copy so that nested conversions inside this
      // class reach this class's mapping and not an override in a derived converter, which expects
      // a different input namespace.
      return LocalConvertToNewVisualElement(oldVisualElement, stopType);
    }
    /// <summary>
    /// Maps a Credentials VisualElement to the Token VisualElement. Token is the last step of the
    /// chain, so anything other than the Token type as stopType yields null instead of converting
    /// further.
    /// </summary>
    object LocalConvertToNewVisualElement(object oldVisualElement, System.Type stopType)
    {
      if (oldVisualElement != null)
      {
        VideoOS.EventServer.Communication.Map.Client.VisualElement newVisualElement = new VideoOS.EventServer.Communication.Map.Client.VisualElement();

        // The cast throws InvalidCastException if the input is not a Credentials VisualElement;
        // derived converters must hand over their own result, never the caller's original object.
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement localVisualElement = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement)oldVisualElement;

        // A null Bounds stays null on the result; positions are only converted when a Bounds
        // exists.
        if (localVisualElement.Bounds != null)
        {
          newVisualElement.Bounds = new VideoOS.EventServer.Communication.Map.Client.Bounds();

          newVisualElement.Bounds.ExtensionData = localVisualElement.Bounds.ExtensionData;
          newVisualElement.Bounds.IsRealGPS = localVisualElement.Bounds.IsRealGPS;
          // Positions go through the private converter with the Token Position type as stop type,
          // so a null position stays null and a non-null one is always returned.
          newVisualElement.Bounds.LowerRightPosition =
            (VideoOS.EventServer.Communication.Map.Client.Position)
            LocalConvertToNewPosition(localVisualElement.Bounds.LowerRightPosition, typeof(VideoOS.EventServer.Communication.Map.Client.Position));
          newVisualElement.Bounds.UpperLeftOrCenterPosition =
            (VideoOS.EventServer.Communication.Map.Client.Position)
            LocalConvertToNewPosition(localVisualElement.Bounds.UpperLeftOrCenterPosition, typeof(VideoOS.EventServer.Communication.Map.Client.Position));
        }

        // DisplayXML, Name and Timestamp are copied as they are, with no conversion between
        // namespaces.
        newVisualElement.DisplayXML = localVisualElement.DisplayXML;
        // ExtensionData is assigned by reference, so source and result share the same instance.
        newVisualElement.ExtensionData = localVisualElement.ExtensionData;
        // Every TypeID field converts with the Token TypeID as stop type; a null ID gives a null
        // ID on the result rather than an empty TypeID.
        newVisualElement.ID =
          (VideoOS.EventServer.Communication.Map.Client.TypeID)
          LocalConvertToNewTypeId(localVisualElement.ID, typeof(VideoOS.EventServer.Communication.Map.Client.TypeID));
        newVisualElement.Name = localVisualElement.Name;
        newVisualElement.RelationID =
          (VideoOS.EventServer.Communication.Map.Client.TypeID)
          LocalConvertToNewTypeId(localVisualElement.RelationID, typeof(VideoOS.EventServer.Communication.Map.Client.TypeID));
        newVisualElement.Timestamp = localVisualElement.Timestamp;
        newVisualElement.VisualOwnerID =
          (VideoOS.EventServer.Communication.Map.Client.TypeID)
          LocalConvertToNewTypeId(localVisualElement.VisualOwnerID, typeof(VideoOS.EventServer.Communication.Map.Client.TypeID));

        // The comparison is on the exact runtime type, so a base type or interface passed as
        // stopType also produces null.
        if (newVisualElement.GetType() == stopType)
          return newVisualElement;
      }
      return null;
    }

    /// <summary>
    /// Converts visual elements to token namespace type, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="oldVisualElements">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object[] ConvertToNewVisualElements(object[] oldVisualElements, System.Type stopType)
    {
      return LocalConvertToNewVisualElements(oldVisualElements, stopType);
    }
    /// <summary>
    /// A null array yields null. An empty array yields an empty Token array when the stop type
    /// matches. Null entries stay null at the same index, so length and order are kept.
    /// </summary>
    object[] LocalConvertToNewVisualElements(object[] oldVisualElements, System.Type stopType)
    {
      if (oldVisualElements != null)
      {
        VideoOS.EventServer.Communication.Map.Client.VisualElement[] newVisualElements = new VideoOS.EventServer.Communication.Map.Client.VisualElement[oldVisualElements.Length];
        for (int i = 0; i < newVisualElements.Length; i++)
          newVisualElements[i] = (VideoOS.EventServer.Communication.Map.Client.VisualElement)LocalConvertToNewVisualElement(oldVisualElements[i], typeof(VideoOS.EventServer.Communication.Map.Client.VisualElement));

        // stopType must be the array type, typeof(MapCommandToken.VisualElement[]); the element
        // type alone gives null.
        if (newVisualElements.GetType() == stopType)
          return newVisualElements;
      }
      return null;
    }

    /// <summary>
    /// Converts type id to token namespace type, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="oldTypeId">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToNewTypeId(object oldTypeId, System.Type stopType)
    {
      return LocalConvertToNewTypeId(oldTypeId, stopType);
    }
    /// <summary>
    /// Copies the four TypeID fields field for field. As the last step of the chain it returns null
    /// for any other stopType.
    /// </summary>
    object LocalConvertToNewTypeId(object oldTypeId, System.Type stopType)
    {
      if (oldTypeId != null)
      {
        VideoOS.EventServer.Communication.Map.Client.TypeID newTypeId = new VideoOS.EventServer.Communication.Map.Client.TypeID();

        // The input must be a Credentials TypeID, or the cast throws.
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID localTypeId = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID)oldTypeId;

        newTypeId.ExtensionData = localTypeId.ExtensionData;
        newTypeId.ID = localTypeId.ID;
        newTypeId.ServerID = localTypeId.ServerID;
        newTypeId.Type = localTypeId.Type;

        if (newTypeId.GetType() == stopType)
          return newTypeId;
      }
      return null;
    }

    /// <summary>
    /// Converts type id's to token namespace type, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="oldTypeIds">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object[] ConvertToNewTypeIds(object[] oldTypeIds, System.Type stopType)
    {
      return LocalConvertToNewTypeIds(oldTypeIds, stopType);
    }
    /// <summary>
    /// Converts each entry through the private TypeID converter. Null entries remain null, and the
    /// result keeps the input length.
    /// </summary>
    object[] LocalConvertToNewTypeIds(object[] oldTypeIds, System.Type stopType)
    {
      if (oldTypeIds != null)
      {
        VideoOS.EventServer.Communication.Map.Client.TypeID[] newTypeIds = new VideoOS.EventServer.Communication.Map.Client.TypeID[oldTypeIds.Length];
        for (int i = 0; i < newTypeIds.Length; i++)
          newTypeIds[i] = (VideoOS.EventServer.Communication.Map.Client.TypeID)LocalConvertToNewTypeId(oldTypeIds[i], typeof(VideoOS.EventServer.Communication.Map.Client.TypeID));

        // Only typeof(MapCommandToken.TypeID[]) as stopType returns the array.
        if (newTypeIds.GetType() == stopType)
          return newTypeIds;
      }
      return null;
    }

    /// <summary>
    /// Converts position to token namespace type, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="oldPosition">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToNewPosition(object oldPosition, System.Type stopType)
    {
      return LocalConvertToNewPosition(oldPosition, stopType);
    }
    /// <summary>
    /// Latitude, Longitude, Altitude and Angle are copied unchanged, with no scaling or rounding;
    /// for example a latitude of 55.5 stays 55.5.
    /// </summary>
    object LocalConvertToNewPosition(object oldPosition, System.Type stopType)
    {
      if (oldPosition != null)
      {
        VideoOS.EventServer.Communication.Map.Client.Position newPosition = new VideoOS.EventServer.Communication.Map.Client.Position();

        // The input must be a Credentials Position, or the cast throws.
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position localPosition = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position)oldPosition;

        newPosition.Altitude = localPosition.Altitude;
        newPosition.Angle = localPosition.Angle;
        newPosition.ExtensionData = localPosition.ExtensionData;
        newPosition.Latitude = localPosition.Latitude;
        newPosition.Longitude = localPosition.Longitude;

        if (newPosition.GetType() == stopType)
          return newPosition;
      }
      return null;
    }

    /// <summary>
    /// Converts type for tree to token namespace type, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="oldTypeForTree">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToNewTypeForTree(object oldTypeForTree, System.Type stopType)
    {
      return LocalConvertToNewTypeForTree(oldTypeForTree, stopType);
    }
    /// <summary>
    /// ID and VisualOwnerID go through the TypeID conversion; IsCyclic and Name are copied as they
    /// are.
    /// </summary>
    object LocalConvertToNewTypeForTree(object oldTypeForTree, System.Type stopType)
    {
      if (oldTypeForTree != null)
      {
        VideoOS.EventServer.Communication.Map.Client.TypeForTree newTypeForTree = new VideoOS.EventServer.Communication.Map.Client.TypeForTree();

        // The input must be a Credentials TypeForTree, or the cast throws.
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeForTree localTypeForTree = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeForTree)oldTypeForTree;

        newTypeForTree.ExtensionData = localTypeForTree.ExtensionData;
        newTypeForTree.ID =
          (VideoOS.EventServer.Communication.Map.Client.TypeID)
          LocalConvertToNewTypeId(localTypeForTree.ID, typeof(VideoOS.EventServer.Communication.Map.Client.TypeID));
        newTypeForTree.IsCyclic = localTypeForTree.IsCyclic;
        newTypeForTree.Name = localTypeForTree.Name;
        newTypeForTree.VisualOwnerID =
          (VideoOS.EventServer.Communication.Map.Client.TypeID)
          LocalConvertToNewTypeId(localTypeForTree.VisualOwnerID, typeof(VideoOS.EventServer.Communication.Map.Client.TypeID));

        if (newTypeForTree.GetType() == stopType)
          return newTypeForTree;
      }
      return null;
    }

    /// <summary>
    /// Converts type for trees to token namespace type, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="oldTypeForTrees">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object[] ConvertToNewTypeForTrees(object[] oldTypeForTrees, System.Type stopType)
    {
      return LocalConvertToNewTypeForTrees(oldTypeForTrees, stopType);
    }
    /// <summary>
    /// Entries convert one by one in the same order, and null entries remain null.
    /// </summary>
    object[] LocalConvertToNewTypeForTrees(object[] oldTypeForTrees, System.Type stopType)
    {
      if (oldTypeForTrees != null)
      {
        VideoOS.EventServer.Communication.Map.Client.TypeForTree[] newTypeForTrees = new VideoOS.EventServer.Communication.Map.Client.TypeForTree[oldTypeForTrees.Length];
        for (int i = 0; i < newTypeForTrees.Length; i++)
          newTypeForTrees[i] = (VideoOS.EventServer.Communication.Map.Client.TypeForTree)LocalConvertToNewTypeForTree(oldTypeForTrees[i], typeof(VideoOS.EventServer.Communication.Map.Client.TypeForTree));

        // Only typeof(MapCommandToken.TypeForTree[]) returns the array; any other stop type gives
        // null.
        if (newTypeForTrees.GetType() == stopType)
          return newTypeForTrees;
      }
      return null;
    }
  }
}
