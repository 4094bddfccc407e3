/*
 * An enumerable set of arguments that can be looked up by name and also carries a license type.
 */
using System.Collections.Generic;

namespace VideoOS.SoftwareManager.Core.Arguments.Interfaces
{
    public interface IArgumentCollection : IEnumerable<IArgument>
    {
        IArgument this[string argumentName] { get; }
        LicenseType LicenseType { get; }
    }
}
