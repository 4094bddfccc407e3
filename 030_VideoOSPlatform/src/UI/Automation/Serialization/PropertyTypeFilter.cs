/*
 * Type filter for non-collection properties; applies one optional predicate unchanged.
 */
using System;

namespace VideoOS.Platform.UI.Automation.Serialization
{
    internal class PropertyTypeFilter : TypeFilterBase
    {
        public PropertyTypeFilter(Func<Type, bool> filter)
            : base(filter)
        {
        }
    }
}
