using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;

namespace VideoOS.Platform.Client.Hid
{
    /// <summary>
    /// Result of HidPlugin/HidInstance Connect method. 
    /// </summary>
    [PublicAPI]
    public sealed class ConnectResult
    {
        /// <summary>
        /// Gets value indicating whether connection was successful.
        /// </summary>
        public bool ConnectionSuccessful { get; }
        /// <summary>
        /// Gets the error message for failed connection.
        /// </summary>
        public string ErrorMessage { get; }
        /// <summary>
        /// Gets the HidInputs created by this connection.
        /// </summary>
        public IEnumerable<HidInput> HidInputs { get; }

        /// <summary>
        /// Constructs successful connect result.
        /// </summary>
        /// <param name="hidInputs">The list of hid inputs successfully connected and provided by this connection.</param>
        [PublicAPI]
        public ConnectResult(IEnumerable<HidInput> hidInputs)
        {
            // A successful result always carries a non-null input list, empty when null is passed,
            // so callers can enumerate it without a null check.
            ConnectionSuccessful = true;
            HidInputs = hidInputs ?? Enumerable.Empty<HidInput>();
        }

        /// <summary>
        /// Constructs unsuccessful connect result.
        /// </summary>
        /// <param name="errorMessage">Message describing why connection failed.</param>
        [PublicAPI]
        public ConnectResult(string errorMessage)
        {
            // A failed result leaves HidInputs null, so callers must check ConnectionSuccessful
            // before enumerating it.
            ConnectionSuccessful = false;
            ErrorMessage = errorMessage;
        }
    }
}
