/*
 * Describes a filter that holds values keyed by comparison operator, readable either as objects or
 * as strings.
 */
using System.Collections.Generic;
using VideoOS.EventServer.Common.Domain.Communication;

namespace VideoOS.EventServer.Common.RestApi.Helpers
{
    public interface IFiltersBy
    {
        ICollection<Operator> GetOperators();

        object GetObjectValueOrDefault(Operator key);

        string GetValueOrDefaultAsString(Operator key);
    }
}
