/*
 * Gives the server record an older data-contract shape, serialized under the contract name
 * ServerInformation in its own namespace. Both static methods go through ServerInformation and
 * copy its fields into a new instance via ConvertToServerInformationOld, so reads and updates
 * share one mapping.
 */
using System;
using System.Runtime.Serialization;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Log;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// The contract Name and Namespace, not the class name, set the serialized name. Renaming the
    /// class leaves the wire form as it is, but changing either value alters it.
    /// </summary>
    [DataContract(Name = "ServerInformation", Namespace = "http://schemas.datacontract.org/2008/06/VideoOS.Management.Objects")]
    internal sealed class ServerInformationOld
    {
        [DataMember]
        public string Id { get; set; }

        [DataMember]
        public string InstanceId { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Description { get; set; }

        [DataMember]
        public string Platform { get; set; }

        [DataMember]
        public int Processors { get; set; }

        [DataMember]
        public int PhysicalMemory { get; set; }

        [DataMember]
        public string ComputerName { get; set; }

        [DataMember]
        public string ServiceAccount { get; set; }

        [DataMember]
        public Version Version { get; set; }

        /// <summary>
        /// Addresses are carried as an array here, while ServerInformationGeneric sends them as an
        /// XML string.
        /// </summary>
        [DataMember]
        public ServerAddress[] Addresses { get; set; }

        [DataMember]
        public string MasterSite { get; set; }

        [DataMember]
        public DateTime LastModified { get; set; }

        [DataMember]
        public string DomainName { get; set; }

        [DataMember]
        public DateTime LastStatusHandshake { get; set; }

        [DataMember]
        public int SynchronizationStatus { get; set; }

        [DataMember]
        public string TimeZone { get; set; }

        internal static ServerInformationOld GetServerInformation(GeminiRequestContext requestContext)
        {
            return ConvertToServerInformationOld(ServerInformation.GetServerInformation(requestContext));
        }

        /// <summary>
        /// No custom properties are passed; only name, description and addresses go to
        /// UpdateServerInformation.
        /// </summary>
        internal static ServerInformationOld UpdateServerInformation(IGeminiRequestContext requestContext, string name, string description, ServerAddress[] serverAddresses)
        {
            var serverInformation = ServerInformation.UpdateServerInformation(requestContext, name, description, serverAddresses, null);
            return ConvertToServerInformationOld(serverInformation);
        }

        private static ServerInformationOld ConvertToServerInformationOld(ServerInformation serverInformation)
        {
            // Id is set to the fixed constant that ServerInformationGeneric also uses, and the
            // record's own id moves to InstanceId. Callers must read InstanceId to tell servers
            // apart.
            var result = new ServerInformationOld
            {
                Addresses = serverInformation.Addresses,
                ComputerName = serverInformation.ComputerName,
                Description = serverInformation.Description,
                DomainName = serverInformation.DomainName,
                Id = "909749AE-88C4-4780-A381-383D691E98FA",
                InstanceId = serverInformation.Id,
                LastModified = serverInformation.LastModified,
                LastStatusHandshake = serverInformation.LastStatusHandshake,
                MasterSite = serverInformation.MasterSite,
                Name = serverInformation.Name,
                PhysicalMemory = serverInformation.PhysicalMemory,
                Platform = serverInformation.Platform,
                Processors = serverInformation.Processors,
                ServiceAccount = serverInformation.ServiceAccount,
                SynchronizationStatus = serverInformation.SynchronizationStatus,
                TimeZone = serverInformation.TimeZone,
                Version = serverInformation.Version
            };

            return result;
        }
    }
}
