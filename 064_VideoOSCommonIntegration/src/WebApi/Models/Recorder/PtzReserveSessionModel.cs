/*
 * Request model naming the PTZ device whose session is reserved. UserToken carries no validation
 * attribute.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class PtzReserveSessionModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid DeviceId { get; set; }

        public string UserToken { get; set; }
    }
}
