/*
 * Stores an enabled flag per operationable instance id, loaded from and saved to serialization
 * data. All reads and writes after construction lock on a private object. A stored flag always
 * wins. For an access control unit without one, the answer is derived from the door structure
 * around the unit, and anything still undecided counts as enabled.
 */
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses;
using VideoOS.Platform.AccessControl.Internal.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlSystem.Configuration
{
    internal class AccessControlOperationableInstanceConfiguration
    {
        object _lockObject = new object();
        Dictionary<Guid, bool> _operationableInstanceEnabled = new Dictionary<Guid, bool>();

        internal AccessControlOperationableInstanceConfiguration()
        {
        }

        /// <summary>
        /// Gets operationable instance enabled status.
        /// </summary>
        internal Dictionary<Guid, bool> GetOperationableInstancesEnabled()
        {
            // Returns the live dictionary, not a copy, and does not take the lock.
            return _operationableInstanceEnabled;
        }

        internal AccessControlOperationableInstanceConfiguration(string serializedString)
        {
            _operationableInstanceEnabled.Clear();
            var deserializedData = OperationableInstanceConfigurationSerializeData.Deserialize(serializedString);
            if (deserializedData != null)
            {
                foreach (var operationableInstanceData in deserializedData.OperationableInstanceConfiguration)
                {
                    // Add throws ArgumentException if the serialized data lists an instance id
                    // twice.
                    _operationableInstanceEnabled.Add(operationableInstanceData.AccessControlOperationableInstanceId, operationableInstanceData.Enabled);
                }
            }
        }

        /// <summary>
        /// Serializes operationable instance configuration.
        /// </summary>
        internal OperationableInstanceConfigurationSerializeData SerializeData()
        {
            lock (_lockObject)
            {
                var serializePart = new OperationableInstanceConfigurationSerializeData();
                foreach (var kvp in _operationableInstanceEnabled)
                {
                    serializePart.OperationableInstanceConfiguration.Add(new OperationableInstanceConfigurationSerializeData.OperationableInstanceConfigurationData() { AccessControlOperationableInstanceId = kvp.Key, Enabled = kvp.Value });
                }

                return serializePart;
            }
        }

        /// <summary>
        /// Gets operationable instance enabled status.
        /// </summary>
        internal bool GetOperationableInstanceEnabled(AccessControlOperationableInstance operationableInstance)
        {
            lock (_lockObject)
            {
                if (_operationableInstanceEnabled.TryGetValue(operationableInstance.Id, out var enabled))
                {
                    return enabled; //enabled flag found - return it
                }
                else if (operationableInstance is AccessControlUnit accessControlUnit)
                {
                    // DoorHelper supplies the door ancestor, if there is one; a unit under a door
                    // inherits that door's flag.
                    var ancestorDoorUnit = DoorHelper.GetDoorAncestorUnit(accessControlUnit); //Possible AncestorDoorUnit
                    if (ancestorDoorUnit != null)
                    {
                        // this unit is a descendant of a door unit
                        // this unit has no enabled flag
                        // try to see if the door has an enabled flag
                        if (_operationableInstanceEnabled.TryGetValue(ancestorDoorUnit.Id, out var doorEnabled))
                            return doorEnabled;

                        // door instance was present, but it lacked an enabled flag => initialize enabled flag as a child instance to doorUnit instance
                        SetOperationableInstanceEnabled(ancestorDoorUnit, true);
                        // This read has a side effect: a door without a flag gets true stored for
                        // it, which later appears in SerializeData. The nested lock inside
                        // SetOperationableInstanceEnabled is reentrant, so the call does not
                        // block.
                        return true;
                    }
                    else
                    {
                        // A unit that is not under a door counts as enabled if it has any child
                        // that is neither a door unit nor an access point unit.
                        var children = accessControlUnit.Children?.Where(d => !DoorHelper.IsDoorUnit(d) && !DoorHelper.IsAccessPointUnit(d));
                        if (children != null && children.Any())
                            return true;

                        var descendantDoorUnits = DoorHelper.GetDescendantDoorUnits(accessControlUnit);
                        if (descendantDoorUnits != null && descendantDoorUnits.Any())
                        {
                            // The unit is enabled if any descendant door is enabled or has no
                            // flag. With one descendant door stored false and another absent, the
                            // result is true; with both stored false, it is false.
                            return descendantDoorUnits.Any(d => !_operationableInstanceEnabled.TryGetValue(d.Id, out enabled) || enabled);
                        }
                    }
                }

                // Reached for non-unit instances without a flag, and for units with no qualifying
                // children and no descendant doors.
                return true; //for any other non enabled state
            }
        }

        /// <summary>
        /// Sets operationable instance enabled status.
        /// </summary>
        internal void SetOperationableInstanceEnabled(AccessControlOperationableInstance operationableInstance, bool enabled)
        {
            lock (_lockObject)
            {
                // The indexer assignment adds or overwrites, so repeated calls keep only the last
                // value.
                _operationableInstanceEnabled[operationableInstance.Id] = enabled;
            }
        }
    }
}
