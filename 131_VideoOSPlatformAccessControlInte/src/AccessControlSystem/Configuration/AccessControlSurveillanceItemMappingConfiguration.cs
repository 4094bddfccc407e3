/*
 * Maps each operationable instance id to a list of related surveillance item FQIDs, loaded from
 * and saved to serialization data. Lookups return an empty array for unmapped instances, and
 * setters replace the whole list. Accesses after construction lock on the instance.
 */
using VideoOS.Platform.AccessControl.Internal.AccessControlElements;
using VideoOS.Platform.AccessControl.Internal.InternalSerializationClasses;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.AccessControl.Internal.AccessControlSystem.Configuration
{
    internal class AccessControlSurveillanceItemMappingConfiguration
    {
        Dictionary<Guid, List<FQID>> _operationableInstanceIdToSurveillanceItemsDictionary = new Dictionary<Guid, List<FQID>>();

        internal AccessControlSurveillanceItemMappingConfiguration()
        {
        }

        internal AccessControlSurveillanceItemMappingConfiguration(string serializedString)
        {
            _operationableInstanceIdToSurveillanceItemsDictionary.Clear();

            var deserializedData = SurveillanceItemMappingSerializeData.Deserialize(serializedString);
            if (deserializedData != null)
            {
                foreach (var data in deserializedData.SurveillanceItemMappings)
                {
                    // The deserialized list is stored as it is, without copying, and a repeated
                    // instance id makes Add throw ArgumentException.
                    _operationableInstanceIdToSurveillanceItemsDictionary.Add(data.AccessControlOperationableInstanceId, data.RelatedSurveillanceItems);
                }
            }
        }

        internal SurveillanceItemMappingSerializeData SerializeData()
        {
            lock (this)
            {
                var serializationPart = new SurveillanceItemMappingSerializeData();
                foreach (var kvp in _operationableInstanceIdToSurveillanceItemsDictionary)
                {
                    // The stored lists themselves are placed into the serialization data, so both
                    // share the same list objects.
                    serializationPart.SurveillanceItemMappings.Add(new SurveillanceItemMappingSerializeData.SurveillanceItemMappingData()
                    {
                        AccessControlOperationableInstanceId = kvp.Key,
                        RelatedSurveillanceItems = kvp.Value
                    });
                }
                return serializationPart;
            }
        }

        internal IEnumerable<FQID> GetMappedSurveillanceItems(AccessControlOperationableInstance accessControlOperationableInstance)
        {
            // For a mapped instance the stored list itself is returned, not a copy; an unmapped
            // one gets a new empty array, never null.
            lock (this)
            {
                //if we have mapped surveillance items, return them
                if (_operationableInstanceIdToSurveillanceItemsDictionary.ContainsKey(accessControlOperationableInstance.Id))
                    return _operationableInstanceIdToSurveillanceItemsDictionary[accessControlOperationableInstance.Id];

                //if not, do nothing and return an empty list
                return new FQID[] { };
            }
        }

        internal void SetMappedSurveillanceItems(AccessControlOperationableInstance accessControlOperationableInstance, IEnumerable<FQID> relatedSurveillanceItems)
        {
            lock (this)
            {
                //if this is called from the plugin no entry exist in the dictionary and needs to be established before the collection is replaced
                if (!_operationableInstanceIdToSurveillanceItemsDictionary.ContainsKey(accessControlOperationableInstance.Id))
                {
                    // The placeholder list added here is replaced on the next step, so the stored
                    // value always ends up as a fresh copy of the argument.
                    _operationableInstanceIdToSurveillanceItemsDictionary.Add(accessControlOperationableInstance.Id, new List<FQID>());
                }

                // Copying means later changes to the caller's sequence are not seen; passing null
                // makes the List constructor throw ArgumentNullException.
                _operationableInstanceIdToSurveillanceItemsDictionary[accessControlOperationableInstance.Id] = new List<FQID>(relatedSurveillanceItems);
            }
        }
    }
}
