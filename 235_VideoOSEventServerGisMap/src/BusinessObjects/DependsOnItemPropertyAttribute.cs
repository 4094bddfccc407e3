using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    /// <summary>
    /// Custom attribute that specifies that a referenced item is required.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public sealed class DependsOnItemPropertyAttribute : PropertyAttribute
    {
        /// <summary>
        /// Property type for this custom attribute.
        /// </summary>
        public override Guid PropertyType
        {
            // Marks a property whose referenced item is required, using the DependsOnItem property
            // type.
            get { return PropertyTypes.DependsOnItem; }
        }
    }
}
