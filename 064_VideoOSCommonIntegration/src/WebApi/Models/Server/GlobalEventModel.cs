using System;
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Server
{
    /// <summary>
    /// An event that a recorder asks the server to trigger as a global event.
    /// </summary>
    public class GlobalEventModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid SourceId { get; set; }

        [Required]
        public TriggerEventDto EventCommand { get; set; }
    }
}
