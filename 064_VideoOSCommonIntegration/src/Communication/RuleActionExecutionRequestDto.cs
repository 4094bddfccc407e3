/*
 * Maps a RuleActionExecutionRequest to and from its serializable DTO. Create copies the three ids,
 * converts the trigger event through TriggerEventDto and turns each expanded target into an
 * ActionTargetDto. CreateRuleActionExecutionRequest reverses each step and sets the request ID at
 * the end.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Common.Integration.Communication
{
    [Serializable]
    public sealed class RuleActionExecutionRequestDto
    {
        public Guid RequestId;

        public Guid RuleId;

        public Guid RuleActionInstanceId;

        /// <summary>
        /// The Required attributes are not checked in this class. A null ExpandedTargets makes the
        /// foreach in CreateRuleActionExecutionRequest throw NullReferenceException.
        /// </summary>
        [Required]
        public TriggerEventDto TriggerEvent;

        [Required]
        public ActionTargetCollectionDto ExpandedTargets;

        public static RuleActionExecutionRequestDto Create(RuleActionExecutionRequest ruleActionExecutionRequest)
        {
            if (ruleActionExecutionRequest == null)
            {
                throw new ArgumentNullException("ruleActionExecutionRequest");
            }

            RuleActionExecutionRequestDto ruleActionExecutionRequestDto = new RuleActionExecutionRequestDto();
            ruleActionExecutionRequestDto.RequestId = ruleActionExecutionRequest.ID;
            ruleActionExecutionRequestDto.RuleId = ruleActionExecutionRequest.RuleId;
            ruleActionExecutionRequestDto.RuleActionInstanceId = ruleActionExecutionRequest.RuleActionInstanceId;
            ruleActionExecutionRequestDto.TriggerEvent = TriggerEventDto.Create(ruleActionExecutionRequest.TriggerEvent);

            ruleActionExecutionRequestDto.ExpandedTargets = new ActionTargetCollectionDto();
            // The targets keep their order, so the DTO's collection mirrors the source collection
            // index for index.
            foreach (ActionTarget actionTarget in ruleActionExecutionRequest.ExpandedTargets)
            {
                // A null element makes ActionTargetDto.Create throw ArgumentNullException, which
                // aborts the whole conversion.
                ActionTargetDto actionTargetDto = ActionTargetDto.Create(actionTarget);
                ruleActionExecutionRequestDto.ExpandedTargets.Add(actionTargetDto);
            }

            return ruleActionExecutionRequestDto;
        }

        public static RuleActionExecutionRequest CreateRuleActionExecutionRequest(RuleActionExecutionRequestDto dto)
        {
            if (dto == null)
            {
                throw new ArgumentNullException("dto");
            }

            TriggerEvent triggerEvent = TriggerEventDto.CreateTriggerEvent(dto.TriggerEvent);

            ActionTargetCollection actionTargets = new ActionTargetCollection();
            foreach (ActionTargetDto actionTargetDto in dto.ExpandedTargets)
            {
                ActionTarget actionTarget = ActionTargetDto.CreateActionTarget(actionTargetDto);
                actionTargets.Add(actionTarget);
            }

            // ID is assigned through an object initializer after the constructor runs, so the
            // rebuilt request carries the sender's RequestId.
            return new RuleActionExecutionRequest(dto.RuleId, dto.RuleActionInstanceId, triggerEvent, actionTargets) {ID = dto.RequestId};
        }
    }

    /// <summary>
    /// A collection of <see cref="ActionTargetDto"/> objects
    /// </summary>
    [Serializable]
    public sealed class ActionTargetCollectionDto : List<ActionTargetDto>
    {
    }
}
