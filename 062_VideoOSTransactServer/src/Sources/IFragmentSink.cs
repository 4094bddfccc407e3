using System;
using System.Text;
using System.Threading.Tasks;

namespace VideoOS.Transact.Server.Sources
{
    /// <summary>
    /// Interface for an object that should receive and process fragments.
    /// </summary>
    internal interface IFragmentSink
    {
        /// <summary>
        /// Transforms a fragment according to whatever algorithm the implementer thinks best.
        /// </summary>
        /// <param name="fragment">The fragment to transform.</param>
        /// <param name="timestampUtc">The timestamp for the fragment; may be needed for instance when generating EOL tokens.</param>
        Task TransformFragment(StringBuilder fragment, DateTime timestampUtc);

        /// <summary>
        /// Terminates a transaction line, such as a EOL token in the input stream.
        /// </summary>
        /// <param name="timestampUtc">The timestamp effective when the line was terminatet, which could be <value>DateTime.MinValue</value> if e.g EOL token has not been received yet.</param>
        Task TerminateLine(DateTime timestampUtc);
    }
}
