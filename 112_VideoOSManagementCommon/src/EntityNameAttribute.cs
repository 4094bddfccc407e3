using System;

namespace VideoOS.Management.Common
{
    /// <summary>
    /// Class attribute for specifying Configuration API entity names.
    /// </summary>
    /// <example>
    /// <code>
    /// [EntityName("System")]
    /// public class MySystemClass  // class may inherit from ConfigurationItem or must implement a similar Type property
    /// {
    /// }
    /// </code>
    /// 
    /// </example>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public sealed class EntityNameAttribute : Attribute
    {
        /// <summary>
        /// Entity name
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// EntityNameAttribute constructor
        /// </summary>
        /// <param name="name">Name of entity. This is the name used in Entity property of ConfigurationItem and NameFilter properties</param>
        public EntityNameAttribute(string name)
        {
            // The name is stored as given, with no null or empty check. Lookups compare it
            // ordinally.
            Name = name;
        }
    }
}
