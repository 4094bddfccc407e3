/*
 * Request model that names the device whose absolute PTZ position is asked for.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class GetAbsolutePtzPositionModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid DeviceId { get; set; }
    }
}
