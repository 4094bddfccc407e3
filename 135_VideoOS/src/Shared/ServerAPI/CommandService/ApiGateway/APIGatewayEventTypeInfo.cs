/*
 * Data holder implementing IEventTypeInfo; Name starts null until assigned, while Description is
 * nullable and may stay null.
 */
using System;
using VideoOS.Shared.ServerAPI.Interface.ServerAPI;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Shared.ServerAPI.CommandService.ApiGateway
{
    public class APIGatewayEventTypeInfo : IEventTypeInfo
    {
        public Guid EventTypeId { get; set; }

        [SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "string")]
        public string Name { get; set; } = null!;

        public string? Description { get; set; }
    }
}
