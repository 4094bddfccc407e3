/*
 * Exposes one method, Retrieve, that returns a sequence of strings.
 */
using System.Collections.Generic;

namespace VideoOS.Transact.Common.Utilities
{
    public interface ISpecialCharacterRetriever
    {
        IEnumerable<string> Retrieve();
    }
}
