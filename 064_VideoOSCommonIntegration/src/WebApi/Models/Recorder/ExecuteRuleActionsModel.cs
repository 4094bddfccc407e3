/*
 * Request model that asks for rule actions to be executed for a source id. It carries a required
 * request sequence and a sender UTC time, which carries no validation attribute and may stay at
 * DateTime's default.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Communication;

namespace VideoOS.Common.Integration.WebApi.Models.Recorder
{
    public class ExecuteRuleActionsModel : CommandModelBase
    {
        [RequiredNonemptyGuid]
        public Guid SourceId { get; set; }

        [Required]
        public IEnumerable<RuleActionExecutionRequestDto> RuleActionExecutionRequest { get; set; }

        public DateTime SenderUtcTime { get; set; }
    }
}
