/*
 * Generic base that ties a search filter to its value type T. It turns on inline editing and
 * builds each new value by creating a T and passing it through the subclass's ResetValue.
 */
using System;
using System.Runtime.CompilerServices;
using VideoOS.Platform.Search;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.Common.SearchAgents.SearchFilters
{
    public abstract class SearchFilter<T> : SearchFilter
        where T : FilterValueBase, new()
    {
        protected SearchFilter()
        {
            UseInlineEdit = true;
        }

        public override FilterValueBase CreateValue()
        {
            var value = Activator.CreateInstance<T>();
            ResetValue(value);
            return value;
        }
    }
}
