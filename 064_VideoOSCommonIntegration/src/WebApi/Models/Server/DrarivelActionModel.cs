/*
 * Command for an action: the action id is marked RequiredNonemptyGuid, and the targets and trigger
 * event are Required, while the action name is optional; Required only rejects a null Targets, so
 * an empty sequence passes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    public class DrarivelActionModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid ActionId { get; set; }
        public string ActionName { get; set; }
        [Required]
        public IEnumerable<Guid> Targets { get; set; }
        [Required]
        public TriggerEventDto TriggerEvent { get; set; }
    }
}
