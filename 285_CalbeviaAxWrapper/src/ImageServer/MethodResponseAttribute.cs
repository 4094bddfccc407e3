/*
 * Attribute that tags a response class with its method name, as StopResponse carries "stop".
 * Inherited = false keeps subclasses of a tagged class from picking it up.
 */
using System;

namespace Calbevia.AxWrapper.ImageServer
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class MethodResponseAttribute
        : Attribute
    {
        public MethodResponseAttribute(string methodName)
        {
            this.methodName = methodName;
        }

        #region Fields

        private readonly string methodName;

        #endregion

        #region Public Properties

        public string MethodName
        {
            get
            {
                return this.methodName;
            }
        }

        #endregion
    }
}
