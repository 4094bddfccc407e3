using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Event.Server.Config;
using VideoOS.Event.Server.WebService.Map;
using VideoOS.Event.Server.UserValidation.Data;

namespace VideoOS.Event.Server.Map 
{
    /// <summary>
    /// Manages the access to changing visual elements that are uploadeded from the client.
    /// 
    /// The visual elements describe a hierarchy of items.
    /// </summary>
    public interface IVisualElementManager
    {
        /// <summary>
        /// Start the visual element manager.
        /// </summary>
        void Start();
        /// <summary>
        /// Close the visual element manager
        /// </summary>
        void Close();

        /// <summary>
        /// Add element to server side
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="visualElement">The visual element to insert</param>
        /// <param name="checkRelatedVisualElementItem">Check related items before adding default value false, else true</param>
        /// <returns></returns>
        VisualElement InsertElement(UserId[] userIds, VisualElement visualElement, bool checkRelatedVisualElementItem = false);
        /// <summary>
        /// Adding multiple elements failes on the first failed element adding
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="visualElements">The visual elements to insert</param>
        /// <returns></returns>
        VisualElement[] InsertElements(UserId[] userIds, VisualElement[] visualElements);
        /// <summary>
        /// Update element on server side
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="visualElement">The visual elements to update</param>
        /// <param name="force">Force update if timestamp does not match</param>
        DateTime UpdateElement(UserId[] userIds, VisualElement visualElement, bool force);
        /// <summary>
        /// Update multiple elements on server side. Failes on first failed element updating.
        /// The new timestamps is returned for the clients reference values.
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="visualElements">The visual elements to update</param>
        /// <param name="force">Always update, even if the updtate time stamps don tmatch.</param>
        DateTime[] UpdateElements(UserId[] userIds, VisualElement[] visualElements, bool force);

        /// <summary>
        /// Update ElementName
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="id">Guid of element to update</param>
        /// <param name="visualOwnerId">Guid of owner element</param>
        /// <param name="name">New name for element</param>
        /// <param name="timestamp"> Timestamp of update. (The timestamp the element was last updated)</param>
        /// <param name="force">Always update, even if the updtate time stamps don tmatch.</param>
        DateTime UpdateElementName(UserId[] userIds, string id, string visualOwnerId, string name, DateTime timestamp, bool force);

        /// <summary>
        /// Update ElementBounds
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="id">Guid of element to update</param>
        /// <param name="visualOwnerId">Guid of owner element</param>
        /// <param name="bounds">New bounds for element</param>
        /// <param name="timestamp"> Timestamp of update. (The timestamp the element was last updated)</param>
        /// <param name="force">Always update, even if the updtate time stamps don tmatch.</param>
        DateTime UpdateElementBounds(UserId[] userIds, string id, string visualOwnerId, Bounds bounds, DateTime timestamp, bool force);

        /// <summary>
        /// Element Properties for client usage, properties are seperated by a semi colon. ';'
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="id">Guid of element to update</param>
        /// <param name="visualOwnerId">Guid of owner element</param>
        /// <param name="displayXML">XML streing describing the object.</param>
        /// <param name="timestamp">Timestamp of update. (The timestamp the element was last updated)</param>
        /// <param name="force">Always update, even if the updtate time stamps don tmatch.</param>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "XML")]
        DateTime UpdateElementDisplayXML(UserId[] userIds, string id, string visualOwnerId, string displayXML, DateTime timestamp, bool force);

        /// <summary>
        /// Get an element from the server with associated id and owner id
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="id">Guid of element to get</param>
        /// <param name="visualOwnerId">Guid of owner element</param>
        /// <returns>Visual element if it exists, else throws VisualElementNotFoundException</returns>
        VisualElement GetElement(UserId[] userIds, string id, string visualOwnerId);

        /// <summary>
        /// Get all elements of a map
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="visualOwnerId">VisualOwnerId is the toplevel root id</param>
        /// <returns>List of visual elements</returns>
        VisualElement[] GetAllElements(UserId[] userIds, string visualOwnerId);
        /// <summary>
        /// Get only ID's of all elements in a map
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="visualOwnerId">VisualOwnerId is the toplevel root id</param>
        /// <returns>List of visual element Ids</returns>
        [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly",
            MessageId = "IDs")]
        TypeID[] GetAllElementIDs(UserId[] userIds, string visualOwnerId);
        /// <summary>
        /// Get all elements of a certain type, with a set of related other elements. The relationen order
        /// determines the order of elements
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="id">Id of the element with the top level element</param>
        /// <param name="type">The type of visual element</param>
        /// <param name="relationType">The relation type</param>
        /// <param name="maxLevels">Maximum number of levels of relations (-1 == Infinite levels)</param>
        /// <param name="includeRoot">Whether or not to include the root element</param>
        /// <returns>List of visual elements</returns>
        TypeForTree[] GetAllElementsOfType(UserId[] userIds, string id, Guid type, Guid relationType, int maxLevels, bool includeRoot);
        /// <summary>
        /// Get all visual elements including any of the elementIds in the ForegineRelationList
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="type">The visual element type</param>
        /// <param name="ids">Array of ids that is matched.</param>
        /// <returns>Returns all found elements of visual elements, else returns an empty list</returns>
        SimpleVisualElement[] GetAllElementsContaining(UserId[] userIds, Guid type, string[] ids);
        /// <summary>
        /// Get all elements covered in the GPS area
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="bounds">The GPS Area to match</param>
        /// <returns>Returns all matched visual elements</returns>
        VisualElement[] GetAllElementsWithinGPSArea(UserId[] userIds, Bounds bounds);
        /// <summary>
        /// Remove element from server
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="visualElement">The elements to remove</param>
        /// <param name="force">If the update timestamps should be considered or ignored when deleting</param>
        /// <returns>array of elements that were removed, can be the current element and several child elements so that the server can clean up the client view.</returns>
        VisualElement[] RemoveElement(UserId[] userIds, VisualElement visualElement, bool force);
        /// <summary>
        /// Remove multiple elements failes on the first failed element removal
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="visualElements">The elements to remove</param>
        /// <returns>array of elements that were removed, can be the currnet relationship along rpeviously failed deletions with relationships.</returns>
        VisualElement[] RemoveElements(UserId[] userIds, VisualElement[] visualElements);
        /// <summary>
        /// Remove an element and all associated child elements from the server, optionally including 
        /// the children in the elements.
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="id">The element to remove</param>
        /// <param name="visualOwnerId">The owner element id</param>
        /// <param name="recursive">If the deleting should go recursive downwards in the hiearchy</param>
        void RemoveElementAndChildElements(UserId[] userIds, string id, string visualOwnerId, bool recursive);
        /// <summary>
        /// Determine if any elements of a certain type and all below it has changed since a given timestamp
        /// </summary>
        /// <param name="types">Types to check</param>
        /// <param name="timestamp">Timestamp to check against</param>
        /// <returns>Returns if any at and below timestamp of the types has been changed</returns>
        TypeChanged GetTypeChanged(Guid[] types, DateTime timestamp);
        /// <summary>
        /// Get changes in the visual element structure since a given timestamp.
        /// </summary>
        /// <param name="userIds">The user ids</param>
        /// <param name="includeSubElementChanges">whether or not to include changes to sub elements</param>
        /// <param name="ignoreCleanup"></param>
        /// <param name="id">The root visual element id</param>
        /// <param name="timestamp">Timestamp to start checking</param>
        /// <returns>Returns all changed visual elements</returns>
        VisualElementChange[] GetVisualElementChanges(UserId[] userIds, bool includeSubElementChanges, bool ignoreCleanup, string id, DateTime timestamp);
    }

    /// <summary>
    /// Delegate used to describe a relationship so status can be propagated correctly.
    /// </summary>
    public delegate void RelationVisualElementHandler(object sender, string ID, string visualOwnerID, string relationID);
}
