using System;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Class attribute that Function Handlers must supply for at least one Function Name
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class FunctionHandlerAttribute : Attribute
    {
        /// <summary>
        /// Function name that handler catches
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// FunctionHandlerAttribute constructor
        /// </summary>
        /// <param name="name">Name of function. This is the name used in Function name of Function</param>
        public FunctionHandlerAttribute(string name)
        {
            // The name is stored unchecked. A duplicate name across classes resolves to whichever
            // class is scanned first.
            Name = name;
        }
    }
}
