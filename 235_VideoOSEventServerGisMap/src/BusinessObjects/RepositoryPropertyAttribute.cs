/*
 * A [Property] marker whose PropertyType reports Repository instead of Normal; a property can
 * carry at most one of them.
 */
using System;

namespace VideoOS.EventServer.GisMap.BusinessObjects
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public sealed class RepositoryPropertyAttribute : PropertyAttribute
    {
        public override Guid PropertyType => PropertyTypes.Repository;
    }
}
