/*
 * Names a remote site and a user-defined event by name or id, plus a device id; validation fails
 * on a null or empty event string, while DeviceId has no attribute, so an empty Guid passes.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class ActivateUserDefinedEventOnRemoteSiteModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid SiteId { get; set; }
        [Required]
        public string UserDefinedEventNameOrId { get; set; }

        public Guid DeviceId { get; set; }
    }
}
