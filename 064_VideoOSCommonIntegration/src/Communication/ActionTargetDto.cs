/*
 * Converts between the rule-layer ActionTarget and its serializable ActionTargetDto form, carrying
 * the target type through DtoConvert and the item and group id lists element by element. Create
 * and CreateActionTarget are mirror mappings, and each rejects a null argument with
 * ArgumentNullException.
 */
using System;
using System.Collections.Generic;
using VideoOS.Common.Integration.Communication.Internal;
using VideoOS.Common.Integration.Rule;

namespace VideoOS.Common.Integration.Communication
{
    /// <summary>
    /// An action target with its target items and target groups.
    /// </summary>
    [Serializable]
    public sealed class ActionTargetDto
    {
        /// <summary>
        /// List of target items.
        /// </summary>
        public List<Guid> TargetItems = new List<Guid>();

        /// <summary>
        /// List of target groups.
        /// </summary>
        public List<Guid> TargetGroups = new List<Guid>();

        /// <summary>
        /// Target Item Type.
        /// </summary>
        public ActionTargetTypeDto TargetType;

        /// <summary>
        /// The ids are appended into the DTO's own freshly created lists, so adding or removing ids
        /// on the source ActionTarget afterwards does not change the DTO's lists.
        /// </summary>
        public static ActionTargetDto Create(ActionTarget actionTarget)
        {
            if (actionTarget == null)
            {
                throw new ArgumentNullException("actionTarget");
            }

            ActionTargetDto actionTargetDto = new ActionTargetDto();
            actionTargetDto.TargetType = DtoConvert.ToActionTargetTypeDto(actionTarget.TargetType);
            actionTargetDto.TargetGroups.AddRange(actionTarget.TargetGroups);
            actionTargetDto.TargetItems.AddRange(actionTarget.TargetItems);

            return actionTargetDto;
        }

        /// <summary>
        /// Builds a new ActionTarget, converts the type back through DtoConvert and appends the
        /// group and item ids to its lists, keeping their order.
        /// </summary>
        public static ActionTarget CreateActionTarget(ActionTargetDto actionTargetDto)
        {
            if (actionTargetDto == null)
            {
                throw new ArgumentNullException("actionTargetDto");
            }

            ActionTarget result = new ActionTarget();
            result.TargetType = DtoConvert.ToActionTargetType(actionTargetDto.TargetType);
            result.TargetGroups.AddRange(actionTargetDto.TargetGroups);
            result.TargetItems.AddRange(actionTargetDto.TargetItems);

            return result;
        }
    }
}
