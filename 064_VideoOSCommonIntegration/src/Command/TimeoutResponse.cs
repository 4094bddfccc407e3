/*
 * A response with no payload that signals a command timed out; only its type carries meaning.
 * ToString returns the type name, and the Accept methods dispatch it to the timeout overload of a
 * synchronous or asynchronous visitor.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
namespace VideoOS.Common.Integration.Command
{
    /// <summary>
    /// Class representing a timeout response.
    /// </summary>
    [Serializable]
    [DataContract]
    public sealed class TimeoutResponse: CommonResponseBase
    {
        /// <summary>
        /// Instantiate a new timeout response.
        /// </summary>
        public TimeoutResponse()
        {
        }

        /// <summary>
        /// Get a string representation of this object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // With no fields to show, the type name alone describes the response.
            return GetType().Name;
        }

        /// <summary>
        /// Accept a visitor to this command.
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            // A null visitor is rejected with ArgumentNullException before any dispatch.
            visitor.Visit(this);
        }

        /// <summary>
        /// Async version of the Accept method. 
        /// </summary>
        /// <param name="visitor">The visitor.</param>
        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
                throw new ArgumentNullException("visitor");
            await visitor.Visit(this);
        }
    }
}
