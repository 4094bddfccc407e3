/*
 * Turns a flat list of access control elements into an immutable configuration snapshot, refusing
 * lists that break its structural rules. CreateACConfiguration copies the input, runs
 * ValidateConfiguration, logs and rethrows any failure, and then hands the same list to the
 * private constructor. The constructor picks out the server type and the server and stores the
 * timestamp in UTC. Validation runs its checks in a fixed order (counts, ids and names, type
 * references, parent links, access point and door placement, operationable type references), so
 * the first rule broken decides the message. IsDoor and IsAccessPoint classify a unit by the
 * categories of its unit type, and EquivalentTo compares two snapshots by their elements.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using VideoOS.Platform.AccessControl.Elements;
using VideoOS.Platform.AccessControl.Internal.Util;

namespace VideoOS.Platform.AccessControl.Plugin
{
    /// <summary>
    /// Describes the configuration of an Access Control (AC) system.
    /// </summary>
    /// <remarks>
    /// This is the main class that is delivered by the <see cref="ACConfigurationManager.FetchConfigurationStatusChanged"/> and
    /// <see cref="ACConfigurationManager.FetchPersonalizedConfigurationStatusChanged"/> events.
    /// </remarks>
    public sealed class ACConfiguration
    {
        #region Static functions

        /// <summary>
        /// Creates a new instance of an <see cref="ACConfiguration"/>.
        /// </summary>
        /// <param name="timestamp">The timestamp of the configuration.</param>
        /// <param name="acElements">The AC elements.</param>
        /// <returns>A new instance of an <see cref="ACConfiguration"/>.</returns>
        /// <exception cref="ACConfigurationException">
        /// Contains a validation error.
        /// </exception>
        public static ACConfiguration CreateACConfiguration(DateTime timestamp, IEnumerable<ACElement> acElements)
        {
            // Copying into a new list keeps later changes to the caller's sequence out of the
            // snapshot. A null argument becomes an empty list, which then fails validation because
            // it has no ACServerType.
            acElements = new ReadOnlyCollection<ACElement>(acElements != null ? acElements.ToList() : new List<ACElement>());

            try
            {
                // Validation must finish before the constructor runs, because the constructor's
                // First() calls rely on exactly one server type and one server being present.
                ValidateConfiguration(acElements);
            }
            catch (Exception ex)
            {
                // Any exception type is logged here, not only ACConfigurationException.
                ACUtil.Log(true, "ACConfiguration.ValidateConfiguration",
                    "Access control configuration failed. Error: " + ex.Message);
                // A bare throw rethrows the original exception with its stack trace, so callers
                // still receive the ACConfigurationException.
                throw;
            }

            // ToUniversalTime treats a DateTime of Unspecified kind as local time, so the stored
            // Timestamp is always UTC.
            return new ACConfiguration(timestamp.ToUniversalTime(), acElements);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Gets the timestamp of the configuration.
        /// </summary>
        public DateTime Timestamp { get; private set; }

        /// <summary>
        /// Gets the ACServerType of the ACServer.
        /// </summary>
        public ACServerType ACServerType { get; private set; }

        /// <summary>
        /// Gets the ACServer.
        /// </summary>
        public ACServer ACServer { get; private set; }

        /// <summary>
        /// Gets the AC elements that makes up the configuration.
        /// </summary>
        /// <value>
        /// The AC elements.
        /// </value>
        public ACElement[] ACElements { get; private set; }

        /// <summary>
        /// Gets the unit with the given id, or null when the configuration holds none.
        /// </summary>
        public ACUnit GetAcUnit(string id)
        {
            // Validation rejects duplicate ids, so at most one unit can match. The comparison is
            // an ordinal string equality.
            return ACElements.OfType<ACUnit>().FirstOrDefault(unit => unit.Id == id);
        }

        #endregion

        private ACConfiguration(DateTime timestamp, 
            IEnumerable<ACElement> acElements)
        {
            Timestamp = timestamp;
            // First() cannot throw here because validation has confirmed exactly one ACServerType
            // and one ACServer.
            ACServerType = acElements.OfType<ACServerType>().First();
            ACServer = acElements.OfType<ACServer>().First();
            // ToArray gives the configuration its own array, separate from the read-only list
            // built by the factory.
            ACElements = acElements.ToArray();
        }

        private static void ValidateConfiguration(IEnumerable<ACElement> acElements)
        {
            var allAcElements = new List<ACElement>();
            allAcElements.AddRange(acElements);

            // Count != 1 rejects both a missing server type and a second one.
            if (allAcElements.OfType<ACServerType>().Count() != 1)
            {
                throw new ACConfigurationException(
                    "The configuration must contain one and only one ACServerType element.");
            }

            if (allAcElements.OfType<ACServer>().Count() != 1)
            {
                throw new ACConfigurationException(
                    "The configuration must contain one and only one ACServer element.");
            }

            // The server's InstanceTypeId must equal the server type's Id. The type of any other
            // instance is only checked later against the set of all ACType elements.
            if (allAcElements.OfType<ACServer>().First().InstanceTypeId != allAcElements.OfType<ACServerType>().First().Id)
            {
                throw new ACConfigurationException(
                    "The InstanceType of the ACServer element must match the Id if the ACServerType element.");
            }

            var ids = new List<string>();
            // OfType skips null entries, so a null element is never checked here. Duplicates are
            // found with a linear List.Contains, for example a second element with id "u1" throws
            // on reaching it.
            foreach (var acElement in allAcElements.OfType<ACElement>())
            {
                // The Id is checked before the Name, so an element missing both is reported as
                // lacking an Id, with an empty name in the message.
                if (string.IsNullOrEmpty(acElement.Id))
                {
                    throw new ACConfigurationException(
                        "The ACElement with the name: '" + acElement.Name + "' does not have a Id.");
                }

                if (string.IsNullOrEmpty(acElement.Name))
                {
                    throw new ACConfigurationException(
                        "The ACElement with the id: '" + acElement.Id + "' does not have a Name.");
                }

                if (ids.Contains(acElement.Id))
                {
                    throw new ACConfigurationException("More than one ACElement has the id: '" + acElement.Id + "', " +
                                                       acElement.Name);
                }

                ids.Add(acElement.Id);
            }

            foreach (var acInstance in allAcElements.OfType<ACInstance>())
            {
                var found = false;
                // A match against any ACType is accepted, so an instance whose InstanceTypeId
                // names a type of a different kind still passes this check.
                foreach (var acType in allAcElements.OfType<ACType>())
                {
                    if (acInstance.InstanceTypeId == acType.Id)
                    {
                        found = true;
                        break;
                    }
                }

                if (found == false)
                {
                    throw new ACConfigurationException("The InstanceType '" + acInstance.InstanceTypeId +
                                                       "' was not found in the configuration.");
                }
            }

            foreach (var acUnit in allAcElements.OfType<ACUnit>())
            {
                // A null, empty or whitespace-only ParentUnitId means the unit has no parent.
                if (!string.IsNullOrWhiteSpace(acUnit.ParentUnitId))
                {
                    bool found = false;

                    // Only a unit that names itself as parent is caught here. Longer cycles are
                    // only detected by the door walk further down.
                    if (acUnit.Id == acUnit.ParentUnitId)
                    {
                        throw new ACConfigurationException(
                            "The ACUnit '" + acUnit.Name + "' has the parent property set to itselves.");
                    }

                    // The parent must be an ACUnit. An element of another kind with the same id
                    // does not count as a match.
                    foreach (var potenialParent in allAcElements.OfType<ACUnit>())
                    {
                        if (potenialParent.Id == acUnit.ParentUnitId)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        throw new ACConfigurationException("The ACUnit.ParentUnit '" + acUnit.ParentUnitId +
                                                           "' was not found in the configuration.");
                    }
                }
            }

            foreach (var acUnit in allAcElements.OfType<ACUnit>())
            {
                // An access point must have a parent, and that parent must be a door. Single()
                // cannot fail on this id, because the parent was found above and ids are unique.
                // The cast is therefore to that same unit.
                if (IsAccessPoint(allAcElements, acUnit))
                {
                    //do validation of AccessPoint
                    if (
                        string.IsNullOrWhiteSpace(acUnit.ParentUnitId) ||
                        !IsDoor(allAcElements,
                            (ACUnit)allAcElements.Single(acElement => acElement.Id == acUnit.ParentUnitId)))
                    {
                        throw new ACConfigurationException("The parent of the access point ACUnit '" + acUnit.Name +
                                                           "' must be a door ACUnit");
                    }
                }
            }

            // A door may not have another door anywhere above it. For example, door D with parent
            // P whose parent Q is a door throws, naming Q.
            foreach (var doorUnit in allAcElements.OfType<ACUnit>())
            {
                if (!IsDoor(allAcElements, doorUnit))
                {
                    continue;
                }

                var parentId = doorUnit.ParentUnitId;
                var visitedParentIds = new HashSet<string>();
                // The walk follows parents all the way up to the root. A parent cycle that skips
                // the door check is rejected when a parent is reached a second time.
                while (!string.IsNullOrWhiteSpace(parentId))
                {
                    // HashSet.Add returns false for an id already seen. For example, with D, then
                    // P1, then P2, then P1 again, the second P1 throws before the loop can run
                    // forever.
                    if (!visitedParentIds.Add(parentId))
                    {
                        throw new ACConfigurationException("The parent chain of the door ACUnit '" + doorUnit.Name +
                                                           "' contains a cycle.");
                    }

                    // Single() is safe because every non-blank ParentUnitId was checked above to
                    // match exactly one unit.
                    var parent = (ACUnit)allAcElements.Single(ac => ac.Id == parentId);
                    if (IsDoor(allAcElements, parent))
                    {
                        throw new ACConfigurationException("The door ACUnit '" + doorUnit.Name +
                                                           "' can not be a decendant of another door ('" + parent.Name +
                                                           "')");
                    }

                    parentId = parent.ParentUnitId;
                }
            }

            // A null id list is skipped. Each listed id must match an element of exactly that
            // kind, so a state type id listed as a command type fails.
            foreach (var operationableType in allAcElements.OfType<ACOperationableType>())
            {
                if (operationableType.CommandTypeIds != null)
                {
                    foreach (var commandTypeId in operationableType.CommandTypeIds)
                    {
                        var found = false;
                        foreach (var commandType in allAcElements.OfType<ACCommandType>())
                        {
                            if (commandTypeId == commandType.Id)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            throw new ACConfigurationException("The CommandType '" + commandTypeId +
                                                               "' was not found in the configuration.");
                        }
                    }
                }

                if (operationableType.EventTypeIds != null)
                {
                    foreach (var eventTypeId in operationableType.EventTypeIds)
                    {
                        var found = false;
                        foreach (var eventType in allAcElements.OfType<ACEventType>())
                        {
                            if (eventTypeId == eventType.Id)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            throw new ACConfigurationException("The EventType '" + eventTypeId +
                                                               "' was not found in the configuration.");
                        }
                    }
                }

                if (operationableType.StateTypeIds != null)
                {
                    foreach (var stateTypeId in operationableType.StateTypeIds)
                    {
                        var found = false;
                        foreach (var stateType in allAcElements.OfType<ACStateType>())
                        {
                            if (stateTypeId == stateType.Id)
                            {
                                found = true;
                                break;
                            }
                        }

                        if (!found)
                        {
                            throw new ACConfigurationException("The StateType '" + stateTypeId +
                                                               "' was not found in the configuration.");
                        }
                   }
                }
            }
        }

        /// <summary>
        /// The unit counts as a door only if its own unit type exists and lists the Door category.
        /// A unit whose type is missing returns false rather than throwing.
        /// </summary>
        private static bool IsDoor(List<ACElement> allACElements, ACUnit acUnit)
        {
            foreach (var acUnitType in allACElements.OfType<ACUnitType>())
            {
                if (acUnitType.Id == acUnit.InstanceTypeId && acUnitType.Categories.Contains(TypeCategories.ACBuiltInUnitTypeCategories.Door))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Works like IsDoor for the AccessPoint category. A unit type with both categories makes a
        /// unit both a door and an access point, and both rule checks then apply to it.
        /// </summary>
        private static bool IsAccessPoint(List<ACElement> allACElements, ACUnit acUnit)
        {
            foreach (var acUnitType in allACElements.OfType<ACUnitType>())
            {
                if (acUnitType.Id == acUnit.InstanceTypeId && acUnitType.Categories.Contains(TypeCategories.ACBuiltInUnitTypeCategories.AccessPoint))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Indicates whether the current ACConfiguration is equivalent to another ACConfiguration.
        /// </summary>
        /// <param name="other">An ACConfiguration to compare with this ACConfiguration.</param>
        /// <returns>
        ///   <c>true</c> if the current ACConfiguration is equivalent to the other ACConfiguration; otherwise, <c>false</c>.
        /// </returns>
        public bool EquivalentTo(ACConfiguration other)
        {
            if (other == null)
            {
                return false;
            }

            // Two references to the same object are equivalent without comparing any elements.
            if(ReferenceEquals(this,other))
            {
                return true;
            }

            // Only the element arrays are passed to MultisetCompare. Timestamp takes no part, so
            // two snapshots that differ only in time can be equivalent.
            return CollectionComparisonUtil.MultisetCompare(this.ACElements, other.ACElements);
        }
    }
}
