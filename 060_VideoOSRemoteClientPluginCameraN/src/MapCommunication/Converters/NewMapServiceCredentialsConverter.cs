namespace VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommunication.Converters
{
  /// <summary>
  /// Converter used for converting TO namespace Credentials types
  /// </summary>
  public class NewMapServiceCredentialsConverter : NewMapServiceTokenConverter
  {
    /// <summary>
    /// Converts visual element to credentials namespace type, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="oldVisualElement">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToNewVisualElement(object oldVisualElement, System.Type stopType)
    {
      // First step of the chain, from Services to Credentials. When the stop type is not the
      // Credentials type, the result goes on to the base Token step. Example: with stopType set to
      // Token VisualElement, Services becomes Credentials and then Token.
      if (oldVisualElement != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement newVisualElement = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement();

        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.VisualElement localVisualElement = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.VisualElement)oldVisualElement;

        if (localVisualElement.Bounds != null)
        {
          newVisualElement.Bounds = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Bounds();

          newVisualElement.Bounds.ExtensionData = localVisualElement.Bounds.ExtensionData;
          newVisualElement.Bounds.IsRealGPS = localVisualElement.Bounds.IsRealGPS;
          // This calls the virtual ConvertToNewPosition, which resolves to this class's override
          // and expects a Services Position. The stop type is fixed at Credentials so the result
          // fits this Bounds.
          newVisualElement.Bounds.LowerRightPosition =
            (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position)
            ConvertToNewPosition(localVisualElement.Bounds.LowerRightPosition, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position));
          newVisualElement.Bounds.UpperLeftOrCenterPosition =
            (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position)
            ConvertToNewPosition(localVisualElement.Bounds.UpperLeftOrCenterPosition, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position));
        }

        newVisualElement.DisplayXML = localVisualElement.DisplayXML;
        newVisualElement.ExtensionData = localVisualElement.ExtensionData;
        // The virtual call with a Credentials stop type converts a Services TypeID and stops at
        // once; the Token step is never taken here.
        newVisualElement.ID =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID)
          ConvertToNewTypeId(localVisualElement.ID, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID));
        newVisualElement.Name = localVisualElement.Name;
        newVisualElement.RelationID =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID)
          ConvertToNewTypeId(localVisualElement.RelationID, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID));
        newVisualElement.Timestamp = localVisualElement.Timestamp;
        newVisualElement.VisualOwnerID =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID)
          ConvertToNewTypeId(localVisualElement.VisualOwnerID, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID));

        // This check returns before the Token step, so asking for Credentials never builds a Token
        // object.
        if (newVisualElement.GetType() == stopType)
          return newVisualElement;

        // Passes the Credentials object just built, which is what the base Token step casts to;
        // passing the original Services object would make the cast throw.
        return base.ConvertToNewVisualElement(newVisualElement, stopType);
      }
      return null;
    }

    /// <summary>
    /// Converts visual elements to credentials namespace type, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="oldVisualElements">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object[] ConvertToNewVisualElements(object[] oldVisualElements, System.Type stopType)
    {
      // Elements convert to Credentials first. The whole array then goes on to the base step when
      // a Token array is requested.
      if (oldVisualElements != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement[] newVisualElements = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement[oldVisualElements.Length];
        // Each element is converted with a fixed Credentials stop type, whatever the requested
        // array type, so the cast always matches.
        for (int i = 0; i < newVisualElements.Length; i++)
          newVisualElements[i] = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement)ConvertToNewVisualElement(oldVisualElements[i], typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.VisualElement));

        if (newVisualElements.GetType() == stopType)
          return newVisualElements;

        // The base step converts each Credentials element again into a Token element. A stop type
        // of neither array type returns null.
        return base.ConvertToNewVisualElements(newVisualElements, stopType);
      }
      return null;
    }


    /// <summary>
    /// Converts type id to credentials namespace type, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="oldTypeId">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToNewTypeId(object oldTypeId, System.Type stopType)
    {
      // Copies the TypeID fields into Credentials and then goes on to Token when stopType asks for
      // it.
      if (oldTypeId != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID newTypeId = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID();

        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID localTypeId = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeID)oldTypeId;

        newTypeId.ExtensionData = localTypeId.ExtensionData;
        newTypeId.ID = localTypeId.ID;
        newTypeId.ServerID = localTypeId.ServerID;
        newTypeId.Type = localTypeId.Type;

        if (newTypeId.GetType() == stopType)
          return newTypeId;

        // Hands the Credentials TypeID to the base step, which returns null unless stopType is the
        // Token TypeID.
        return base.ConvertToNewTypeId(newTypeId, stopType);
      }
      return null;
    }

    /// <summary>
    /// Converts type id's to credentials namespace type, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="oldTypeIds">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object[] ConvertToNewTypeIds(object[] oldTypeIds, System.Type stopType)
    {
      // A null input gives null, and null entries stay null through both steps.
      if (oldTypeIds != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID[] newTypeIds = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID[oldTypeIds.Length];
        for (int i = 0; i < newTypeIds.Length; i++)
          newTypeIds[i] = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID)ConvertToNewTypeId(oldTypeIds[i], typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID));

        if (newTypeIds.GetType() == stopType)
          return newTypeIds;

        return base.ConvertToNewTypeIds(newTypeIds, stopType);
      }
      return null;
    }

    /// <summary>
    /// Converts position to credentials namespace type, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="oldPosition">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToNewPosition(object oldPosition, System.Type stopType)
    {
      // Copies the position values into Credentials, then passes them to the base step when a
      // Token Position is requested.
      if (oldPosition != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position newPosition = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.Position();

        // The input must be a Services Position; this also holds for the Bounds positions
        // converted from this class.
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Position localPosition = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.Position)oldPosition;

        newPosition.Altitude = localPosition.Altitude;
        newPosition.Angle = localPosition.Angle;
        newPosition.ExtensionData = localPosition.ExtensionData;
        newPosition.Latitude = localPosition.Latitude;
        newPosition.Longitude = localPosition.Longitude;

        if (newPosition.GetType() == stopType)
          return newPosition;

        return base.ConvertToNewPosition(newPosition, stopType);
      }
      return null;
    }

    /// <summary>
    /// Converts type for tree to credentials namespace type, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="oldTypeForTree">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object ConvertToNewTypeForTree(object oldTypeForTree, System.Type stopType)
    {
      // ID and VisualOwnerID use this class's TypeID conversion with a Credentials stop type,
      // matching the fields of the Credentials tree entry.
      if (oldTypeForTree != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeForTree newTypeForTree = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeForTree();

        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeForTree localTypeForTree = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandServices.TypeForTree)oldTypeForTree;

        newTypeForTree.ExtensionData = localTypeForTree.ExtensionData;
        newTypeForTree.ID =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID)
          ConvertToNewTypeId(localTypeForTree.ID, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID));
        newTypeForTree.IsCyclic = localTypeForTree.IsCyclic;
        newTypeForTree.Name = localTypeForTree.Name;
        newTypeForTree.VisualOwnerID =
          (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID)
          ConvertToNewTypeId(localTypeForTree.VisualOwnerID, typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeID));

        if (newTypeForTree.GetType() == stopType)
          return newTypeForTree;

        // The base step converts the finished Credentials entry; its nested TypeIDs go through the
        // base private TypeID converter into Token.
        return base.ConvertToNewTypeForTree(newTypeForTree, stopType);
      }
      return null;
    }

    /// <summary>
    /// Converts type for trees to credentials namespace type, if result type is equal to stopType it returns object, else null
    /// </summary>
    /// <param name="oldTypeForTrees">Input values, if null - output is null</param>
    /// <param name="stopType">Converter stops on this type, if result's type equals to this type then result is returned</param>
    /// <returns>Hopefully converted object, use OfType or casting afterwards</returns>
    public override object[] ConvertToNewTypeForTrees(object[] oldTypeForTrees, System.Type stopType)
    {
      // Converts entries to Credentials, then the array as a whole goes to the base step for Token
      // output.
      if (oldTypeForTrees != null)
      {
        VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeForTree[] newTypeForTrees = new VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeForTree[oldTypeForTrees.Length];
        for (int i = 0; i < newTypeForTrees.Length; i++)
          newTypeForTrees[i] = (VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeForTree)ConvertToNewTypeForTree(oldTypeForTrees[i], typeof(VideoOS.RemoteClient.Plugin.CameraNavigation.MapCommandCredentials.TypeForTree));

        if (newTypeForTrees.GetType() == stopType)
          return newTypeForTrees;

        return base.ConvertToNewTypeForTrees(newTypeForTrees, stopType);
      }
      return null;
    }
  }
}
