/*
 * Data holder implementing IMetadataTypeInfo with two Guid and string pairs plus an int ValidTime;
 * both strings start null until assigned.
 */
using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    public class APIGatewayMetadataTypeInfo : IMetadataTypeInfo
    {
        public Guid Id { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
        public string Name { get; set; } = null!;

        public Guid DisplayId { get; set; }

        public string DisplayName { get; set; } = null!;

        /// <summary>
        /// ValidTime is a plain int with no unit or range check in this class.
        /// </summary>
        public int ValidTime { get; set; }
    }
}
