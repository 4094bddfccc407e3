/*
 * Attribute that tags a class with the method name it travels under, as LiveCall carries "live".
 * Inherited = false means subclasses of a tagged class do not pick it up.
 */
using System;

namespace Calbevia.AxWrapper.ImageServer
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class MethodCallAttribute
        : Attribute
    {
        public MethodCallAttribute(string methodName)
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
