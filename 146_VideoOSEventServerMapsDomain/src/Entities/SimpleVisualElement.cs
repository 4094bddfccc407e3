/*
 * Data contract carrying a visual element's identity without display data: its own, owner and
 * relation TypeIDs, a name and a timestamp. Each of these is a virtual property over a private
 * field. Its contract namespace differs from the one shared by the other data contracts here, so
 * its serialized elements are qualified differently.
 */
using System;
using System.Runtime.Serialization;

namespace VideoOS.EventServer.Maps.Domain.Entities
{
    [DataContract(Name = "SimpleVisualElement", Namespace = "http://videoos.net/2/CentralServerMapCommand")]
    public class SimpleVisualElement : System.Runtime.Serialization.IExtensibleDataObject
    {
        private TypeID _id;
        private TypeID _visualOwnerId;
        private TypeID _relationId;
        private string _name;
        private DateTime _timestamp;
        /// <summary>
        /// Holds unknown members captured during deserialization so they are written back out on
        /// serialization.
        /// </summary>
        private ExtensionDataObject _extensionData;
        [DataMember]
        public virtual TypeID Id
        {
            get
            {
                return _id;
            }
            set
            {
                _id = value;
            }
        }
        [DataMember]
        public virtual TypeID VisualOwnerId
        {
            get
            {
                return _visualOwnerId;
            }
            set
            {
                _visualOwnerId = value;
            }
        }
        [DataMember]
        public virtual TypeID RelationId
        {
            get
            {
                return _relationId;
            }
            set
            {
                _relationId = value;
            }
        }
        [DataMember]
        public virtual string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }
        [DataMember]
        public virtual DateTime Timestamp
        {
            get
            {
                return _timestamp;
            }
            set
            {
                _timestamp = value;
            }
        }

        public virtual ExtensionDataObject ExtensionData
        {
            get
            {
                return _extensionData;
            }
            set
            {
                _extensionData = value;
            }
        }

        public SimpleVisualElement() : base()
        {
        }

        /// <summary>
        /// Stores the given TypeID references as they are, without copying, and leaves Timestamp at
        /// default(DateTime), which is DateTime.MinValue, until it is set.
        /// </summary>
        public SimpleVisualElement(TypeID id, TypeID visualOwnerId, TypeID relationId, string name) : base()
        {
            _id = id;
            _visualOwnerId = visualOwnerId;
            _relationId = relationId;
            _name = name;
        }
    }
}
