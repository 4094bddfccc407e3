using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.Serialization;

namespace VideoOS.Rules.Interfaces
{
    /// <summary>
    /// Collection of meta-data profile/value pairs. Part of <see cref="TriggerEvent"/> and <see cref="TriggerEventBase"/>
    /// Can also be <see cref="ManualCommandDefinition.MetaData">attached to a manual command</see>
    /// </summary>
    public sealed class EventMetaDataCollection : Dictionary<string, EventMetaData>
    {
        /// <summary>
        /// Initializes a new instance of the EventMetaData class.
        /// </summary>
        public EventMetaDataCollection()
        {
        }

        /// <summary>
        /// Initializes a new instance of the EventMetaData class from another instance.
        /// </summary>
        /// <param name="source">The instance to create from.</param>
        public EventMetaDataCollection(EventMetaDataCollection source)
            : base(source)
        {
        }

#region ISerializable

        /// <summary>
        /// Initializes a new instance of the EventMetaData class.
        /// </summary>
        /// <param name="info">Serialization information</param>
        /// <param name="context">Serialization context</param>
        public EventMetaDataCollection(SerializationInfo info,
                                    StreamingContext context)
            :base(info, context)
        {
         }

        /// <summary>
        /// Serializes into object serialization information.
        /// </summary>
        /// <param name="info">Serialization information</param>
        /// <param name="context">Serialization context</param>
        public override void GetObjectData(SerializationInfo info,
                                            StreamingContext context)
        {
            // Nothing beyond the dictionary state is serialized; the entries carry all the data.
            base.GetObjectData(info, context);
        }
#endregion

        /// <summary>
        /// Set a metadata entry in the collection. If non-existent, a new entry will be created.
        /// </summary>
        /// <param name="name">The name of the metadata profile</param>
        /// <param name="metaType">What type of meta data is this? Can be either Identifier or Data. Identifier is data like cameraId etc. 
        /// which is can be used in searches to only return events with certain identifiers.</param>
        /// <param name="dataType">What form is the metadata in.</param>
        /// <param name="value">The value of the meta-data.</param>

        public void SetMetadata(string name, string metaType, string dataType, string value)
        {
            // Uses the indexer, so an existing entry with the same name is replaced rather than
            // rejected; a null name throws.
            this[name] = new EventMetaData(name, metaType, dataType, value);
        }
        /// <summary>
        /// Set a metadata entry in the collection. If non-existent, a new entry will be created.
        /// </summary>
        /// <param name="name">The name of the metadata profile</param>
        /// <param name="metaType">What type of meta data is this? Can be either Identifier or Data. Identifier is data like cameraId etc. 
        /// which is can be used in searches to only return events with certain identifiers.</param>
        /// <param name="dataType">What form is the metadata in.</param>
        /// <param name="value">The value of the meta-data.</param>
        public void SetMetadata(string name, EventMetaData.MetaTypeEnum metaType, EventMetaData.DataTypeEnum dataType, string value)
        {
            // Replaces any existing entry with this name.
            this[name] = new EventMetaData(name, metaType, dataType, value);
        }
        /// <summary>
        /// Set a metadata entry in the collection as a boolean. 
        /// If non-existent, a new entry will be created.
        /// Maps to <see cref="SetMetadata(String,EventMetaData.MetaTypeEnum,EventMetaData.DataTypeEnum,String)#"/>.
        /// </summary>
        /// <param name="name">Name of metadata entry.</param>
        /// <param name="value">Meda data value to set.</param>
        /// <returns>The created <see cref="EventMetaData"/> instance.</returns>
        public EventMetaData SetMetadataAsBool(string name, bool value)
        {
            // The value is stored as "True" or "False", which GetValueAsBool reads back
            // case-insensitively.
            this[name] = new EventMetaData(name, EventMetaData.MetaTypeEnum.Data, EventMetaData.DataTypeEnum.Bool, Convert.ToString(value,CultureInfo.InvariantCulture));
            return this[name];
        }
        /// <summary>
        /// Set a metadata entry in the collection as a int. 
        /// If non-existent, a new entry will be created.
        /// Maps to <see cref="SetMetadata(String,EventMetaData.MetaTypeEnum,EventMetaData.DataTypeEnum,String)#"/>.
        /// </summary>
        /// <param name="name">Name of metadata entry.</param>
        /// <param name="value">Meda data value to set.</param>
        /// <returns>The created <see cref="EventMetaData"/> instance.</returns>
        public EventMetaData SetMetadataAsInt(string name, int value)
        {
            // Written with the invariant culture so GetValueAsInt reads it back on any system
            // locale.
            this[name] = new EventMetaData(name, EventMetaData.MetaTypeEnum.Data, EventMetaData.DataTypeEnum.Int, Convert.ToString(value, CultureInfo.InvariantCulture));
            return this[name];
        }
        /// <summary>
        /// Set a metadata entry in the collection as a double. 
        /// If non-existent, a new entry will be created.
        /// Maps to <see cref="SetMetadata(String,EventMetaData.MetaTypeEnum,EventMetaData.DataTypeEnum,String)#"/>.
        /// </summary>
        /// <param name="name">Name of metadata entry.</param>
        /// <param name="value">Meda data value to set.</param>
        /// <returns>The created <see cref="EventMetaData"/> instance.</returns>
        public EventMetaData SetMetadataAsDouble(string name, double value)
        {
            // Written with the invariant culture so GetValueAsDouble reads it back independent of
            // locale.
            this[name] = new EventMetaData(name, EventMetaData.MetaTypeEnum.Data, EventMetaData.DataTypeEnum.Double, Convert.ToString(value, CultureInfo.InvariantCulture));
            return this[name];
        }
        /// <summary>
        /// Set a metadata entry in the collection as a string. 
        /// If non-existent, a new entry will be created.
        /// Maps to <see cref="SetMetadata(String,EventMetaData.MetaTypeEnum,EventMetaData.DataTypeEnum,String)#"/>.
        /// </summary>
        /// <param name="name">Name of metadata entry.</param>
        /// <param name="value">Meda data value to set.</param>
        /// <returns>The created <see cref="EventMetaData"/> instance.</returns>
        public EventMetaData SetMetadataAsString(string name, string value)
        {
            // A null value is stored as is; the string getters then return null.
            this[name] = new EventMetaData(name, EventMetaData.MetaTypeEnum.Data, EventMetaData.DataTypeEnum.String, value);
            return this[name];
        }
        /// <summary>
        /// Set a metadata entry in the collection as a Guid. 
        /// If non-existent, a new entry will be created.
        /// Maps to <see cref="SetMetadata(String,EventMetaData.MetaTypeEnum,EventMetaData.DataTypeEnum,String)#"/>.
        /// </summary>
        /// <param name="name">Name of metadata entry.</param>
        /// <param name="value">Meda data value to set.</param>
        /// <returns>The created <see cref="EventMetaData"/> instance.</returns>
        public EventMetaData SetMetadataAsGuid(string name, Guid value)
        {
            // Defaults the meta type to Data; use the overload to mark the guid as an Identifier.
            return SetMetadataAsGuid(name, value, EventMetaData.MetaTypeEnum.Data);
        }

        /// <summary>
        /// Set a metadata entry in the collection as a Guid. 
        /// If non-existent, a new entry will be created.
        /// Maps to <see cref="SetMetadata(String,EventMetaData.MetaTypeEnum,EventMetaData.DataTypeEnum,String)#"/>.
        /// </summary>
        /// <param name="name">Name of metadata entry.</param>
        /// <param name="value">Meda data value to set.</param>
        /// <param name="metadataType">Indicates if the value is identifier or data.</param>
        /// <returns>The created <see cref="EventMetaData"/> instance.</returns>
        public EventMetaData SetMetadataAsGuid(string name, Guid value, EventMetaData.MetaTypeEnum metadataType)
        {
            // The default Guid format is written, which the Guid constructor in GetValueAsGuid
            // accepts.
            this[name] = new EventMetaData(name, metadataType, EventMetaData.DataTypeEnum.Guid, value.ToString());
            return this[name];
        }
    }
}
