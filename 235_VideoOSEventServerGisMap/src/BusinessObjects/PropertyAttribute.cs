/*
 * Marks a member as a [Property] property; its PropertyType is Normal unless a subclass overrides
 * it.
 */
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public class PropertyAttribute : Attribute
    {
        public virtual Guid PropertyType => PropertyTypes.Normal;
    }
}
