/*
 * Serializable hardware record (id, name, description, owning recorder Guid, subtype, URI and last
 * modification time) with static helpers that forward queries to a hardware data component. Each
 * helper creates the component from the request context and disposes it when the using block exits
 * on return.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Runtime.Serialization;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Definition;

using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    #region Hardware queries

    [DataContract]
    public sealed class HardwareData
    {
        #region Public Members

        [DataMember(IsRequired = true)]
        public Guid Id { get; set; }

        [DataMember(IsRequired = true)]
        public String Name { get; set; }

        [DataMember(IsRequired = true)]
        public String Description { get; set; }

        [DataMember(IsRequired = true)]
        public Guid RecorderId { get; set; }

        [DataMember(IsRequired = true)]
        public Subtypes Subtype { get; set; }

        [DataMember(IsRequired = true)]
        public String Uri { get; set; }

        /// <summary>
        /// LastModified is the one member not marked IsRequired in the contract.
        /// </summary>
        [DataMember]
        public DateTime LastModified { get; set; }

        #endregion
        #region Data Accessor methods

        internal static IEnumerable<HardwareData> QueryHardwareByIds(IGeminiRequestContext requestContext, Guid[] ids)
        {            
            using (IHardwareDataComponent hardwareComponent = requestContext.CreateHardwareDataComponent())
            {
                return hardwareComponent.QueryHardwareByIds(ids);
            }
        }

        /// <summary>
        /// Returns HardwareModifiedData items rather than HardwareData for changes after
        /// changesFrom, as produced by the component.
        /// </summary>
        internal static IEnumerable<HardwareModifiedData> QueryHardwareChangedAfter(IGeminiRequestContext requestContext, DateTime changesFrom)
        {
            using (IHardwareDataComponent hardwareComponent = requestContext.CreateHardwareDataComponent())
            {
                return hardwareComponent.QueryHardwareChangedAfter(changesFrom);
            }
        }

        #endregion
    }

    #endregion


}
