/*
 * Declares the repository operations on map visual elements: Start and Close, inserting, updating,
 * reading and removing elements singly or in batches, and queries by owner, type tree, contained
 * ids or GPS area. It also tracks changes by timestamp. Every operation except Start, Close and
 * GetTypeChanged takes the acting users.
 */
using System;
using VideoOS.Common.UserAuthentication;
using VideoOS.EventServer.Maps.Domain.Entities;

namespace VideoOS.EventServer.Maps.Domain.Repository
{
    public interface IVisualElementManager
    {
        void Start();

        void Close();

        VisualElement InsertElement(IUser[] userIds, VisualElement visualElement, bool checkRelatedVisualElementItem = false);

        VisualElement[] InsertElements(IUser[] userIds, VisualElement[] visualElements);

        DateTime UpdateElement(IUser[] userIds, VisualElement visualElement, bool force);

        DateTime[] UpdateElements(IUser[] userIds, VisualElement[] visualElements, bool force);

        /// <summary>
        /// The single-field updates pick the stored copy by id plus owner id, take a timestamp and
        /// force flag, and return a DateTime.
        /// </summary>
        DateTime UpdateElementName(IUser[] userIds, string id, string visualOwnerId, string name, DateTime timestamp, bool force);

        DateTime UpdateElementBounds(IUser[] userIds, string id, string visualOwnerId, Bounds bounds, DateTime timestamp, bool force);

        DateTime UpdateElementDisplayXML(IUser[] userIds, string id, string visualOwnerId, string displayXML, DateTime timestamp, bool force);

        VisualElement GetElement(IUser[] userIds, string id, string visualOwnerId);

        VisualElement[] GetAllElements(IUser[] userIds, string visualOwnerId);

        TypeID[] GetAllElementIDs(IUser[] userIds, string visualOwnerId);

        /// <summary>
        /// Builds a type tree from an id down to maxLevels, filtered by type and relation type,
        /// optionally including the root.
        /// </summary>
        TypeForTree[] GetAllElementsOfType(IUser[] userIds, string id, Guid type, Guid relationType, int maxLevels, bool includeRoot);

        SimpleVisualElement[] GetAllElementsContaining(IUser[] userIds, Guid type, string[] ids);

        VisualElement[] GetAllElementsWithinGPSArea(IUser[] userIds, Bounds bounds);

        VisualElement[] RemoveElement(IUser[] userIds, VisualElement visualElement, bool force);

        VisualElement[] RemoveElements(IUser[] userIds, VisualElement[] visualElements);

        /// <summary>
        /// Removes by id and owner id, with recursive choosing whether child elements are included.
        /// </summary>
        void RemoveElementAndChildElements(IUser[] userIds, string id, string visualOwnerId, bool recursive);

        TypeChanged GetTypeChanged(Guid[] types, DateTime timestamp);

        /// <summary>
        /// Returns element changes after the timestamp, with flags for sub-element changes and
        /// ignoring cleanup.
        /// </summary>
        VisualElementChange[] GetVisualElementChanges(IUser[] userIds, bool includeSubElementChanges, bool ignoreCleanup, string id, DateTime timestamp);
    }
}
