/*
 * Request model that carries a batch of trigger-event command packages. Required rejects only a
 * null sequence; an empty one passes.
 */
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class BulkEventModel : CommandModelBase
    {
        [Required]
        public System.Collections.Generic.IEnumerable<TriggerEventCommandPackageDto> EventCommands { get; set; }
    }
}
