using System.Diagnostics;
using System.Linq;

namespace VideoOS.Management.VmoClient
{
    /// <summary>
    /// A claim of the security token (like JWTs)
    /// </summary>
    [DebuggerDisplay("Claim, {LoginProviderId} : {Name} = {Value}")]
    public class Claim
    {
        /// <summary>
        /// loginProviderId is held as given, with no check against existing providers.
        /// </summary>
        public Claim(string loginProviderId, string name, string value)
        {
            LoginProviderId = loginProviderId;
            Name = name;
            Value = value;
        }

        /// <summary>
        /// The Registered-Claim id that the claim has been received from.
        /// </summary>
        public string LoginProviderId { get; }

        /// <summary>
        /// The claim type.
        /// </summary>
        public string Name { get; }

        /// <summary>
        /// The claim value.
        /// </summary>
        public string Value { get; }
    }
}
