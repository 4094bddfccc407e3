using System;
using System.Runtime.Serialization;

namespace VideoOS.Central.Shared
{
    /// <summary>
    /// An exception that has a string id, the message will be loaded from a resourcefile in the ui component
    /// </summary>
    [Serializable]
    public class SecurityException : ResourceBasedException
    {
 		/// <summary>
		/// Serialization constructor
		/// </summary>
        protected SecurityException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {}

        /// <summary>
        /// ResourceBasedException, the message that can be displayed ot the user should then contain the identity parameter formatted {0}
        /// </summary>
        /// <param name="resourceid">resourceId for the ResourceBasedException</param>
        /// <param name="identity">the name that cannot be used</param>
        /// <param name="args">additional relevant identity information</param>
        public SecurityException(string resourceid, string identity, params object[] args) : base(resourceid)
        {
            // The identity goes first so the resource message can use it as {0} and the other args
            // as {1} onward.
            object[] newargs = new object[args.Length + 1];
            newargs[0] = identity;
            // A null args array throws here, so callers must pass at least an empty array.
            Array.Copy(args, 0, newargs, 1, args.Length);
            Arguments = newargs;
        }
    }
}
