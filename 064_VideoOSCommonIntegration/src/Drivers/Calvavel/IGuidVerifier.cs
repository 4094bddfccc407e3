/*
 * Implementers report, as a bool, whether a given Guid counts as matching.
 */
using System;

namespace VideoOS.Common.Integration.Drivers.Calvavel
{
    public interface IGuidVerifier
    {
        bool IsMatchingGuid(Guid id);
    }
}
