/*
 * Treats action definitions as equal when their Ids match, with two nulls equal and null unequal
 * to any instance.
 */
using System;
using System.Collections.Generic;
using VideoOS.EventServer.Events.Domain.RuleItems;

namespace VideoOS.EventServer.XPCORuleSystem.ActionUpdate
{
    /// <summary>
    /// See https://docs.microsoft.com/dotnet/api/system.collections.generic.equalitycomparer-1.equals.
    /// See IEqualityComparer docs: https://docs.microsoft.com/dotnet/api/system.collections.generic.iequalitycomparer-1.
    /// </summary>
    internal class ActionDefinitionComparer : IEqualityComparer<ActionDefinitionData>
    {
        public bool Equals(ActionDefinitionData x, ActionDefinitionData y)
        {
            if (x is null)
            {
                if (y is null)
                {
                    return true;
                }
                return false;
            }
            if (y is null)
            {
                return false;
            }
            // Only Id is compared, so two definitions that share an Id but differ in text count as
            // duplicates.
            return x.Id.Equals(y.Id);
        }

        public int GetHashCode(ActionDefinitionData obj)
        {
            // A null definition hashes to 0, which keeps it consistent with Equals treating two
            // nulls as equal.
            return obj?.Id.GetHashCode() ?? 0;
        }
    }
}
