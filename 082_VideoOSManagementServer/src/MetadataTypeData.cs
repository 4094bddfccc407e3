/*
 * Serializable description of one metadata item on a device, identified by the device Guid plus an
 * item index, with its type id and name and a display id and name. The two static helpers create a
 * metadata type data component from the request context, forward a recorder or role query to it,
 * and dispose it when the call returns.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    #region MetaDataTypes queries

    [DataContract]
    public sealed class MetadataTypeData
    {
        #region Public Members

        [DataMember(IsRequired = true)]
        public Guid DeviceId { get; set; }

        [DataMember(IsRequired = true)]
        public int ItemIndex { get; set; }

        [DataMember(IsRequired = true)] 
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public String Name { get; set; }

        [DataMember(IsRequired = true)] 
        public Guid DisplayId { get; set; }

        [DataMember(IsRequired = true)]
        public String DisplayName { get; set; }

        #endregion

        #region Data Accessor methods

        internal static IEnumerable<MetadataTypeData> QueryMetadataInfoForEnabledDevicesByRecorderAdmin(IGeminiRequestContext requestContext, Guid id)
        {
            using (IMetadataTypeDataComponent component = requestContext.CreateMetadataTypeDataComponent())
            {
                return component.QueryMetadataInfoForEnabledDevicesByRecorderAdmin(id);
            }
        }



        /// <summary>
        /// Forwards to QueryMetadataInfoEnabledDevicesByRoleId, whose name differs from this
        /// wrapper's; the dictionary is returned as the component produced it.
        /// </summary>
        internal static Dictionary<Guid, IEnumerable<MetadataTypeData>> QueryMetadataInfoForEnabledDevicesByRoleId(IGeminiRequestContext requestContext, string[] roleIds)
        {
            using (IMetadataTypeDataComponent component = requestContext.CreateMetadataTypeDataComponent())
            {
                return component.QueryMetadataInfoEnabledDevicesByRoleId(roleIds);
            }
        }


        #endregion
    }

    #endregion

}
