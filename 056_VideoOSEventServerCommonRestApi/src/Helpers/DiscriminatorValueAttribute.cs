/*
 * Class-only attribute carrying one string, set by its constructor and exposed through Name.
 */
using System;

namespace VideoOS.EventServer.Common.RestApi.Helpers
{
    [AttributeUsage(AttributeTargets.Class)]
    public class DiscriminatorValueAttribute : Attribute
    {
        public string Name { get;  set; }

        public DiscriminatorValueAttribute(string name) => Name = name;
    }
}
