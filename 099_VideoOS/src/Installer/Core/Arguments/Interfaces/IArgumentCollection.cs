using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Installer.Core.Arguments.Interfaces
{
    /// <summary>
    /// License type.  Not specified means we do not know.  Otherwise we look at the value.
    /// </summary>
    public enum LicenseType
    {
        Unspecified = 0,
        LicenseKey = 1,
        LicenseService = 2,
        LicenseFile = 3,
        None = 4,
    }

    /// <summary>
    /// Arguments from command line given to install executables and cab file
    /// </summary>
    public interface IArgumentCollection : IEnumerable<IArgument>
    {

        /// <summary>
        /// Get an argument from the collection
        /// </summary>
        /// <param name="argumentName">Argument name</param>
        /// <returns>Argument corresponding to argumentName.  Null if not found.</returns>
        IArgument this[string argumentName] { get; }

        /// <summary>
        /// Unspecified means the source gave no license information, as with V2 input.
        /// </summary>
        LicenseType LicenseType { get; }
    }
}
