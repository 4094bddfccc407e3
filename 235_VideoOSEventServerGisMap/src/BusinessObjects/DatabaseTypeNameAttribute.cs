using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    /// <summary>
    /// Custom attribute for defining a database type name for a business object class.
    /// </summary>
    /// <remarks>Designed to be used on concrete types.</remarks>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class DatabaseTypeNameAttribute : Attribute
    {
        private readonly string _typeName;

        /// <summary>
        /// Creates a database type name for a business object class.
        /// </summary>
        /// <param name="typeName">Database type name.</param>
        public DatabaseTypeNameAttribute(string typeName)
        {
            _typeName = typeName;
        }

        /// <summary>
        /// Gets the database type name.
        /// </summary>
        public string TypeName
        {
            get { return _typeName; }
        }
    }
}
