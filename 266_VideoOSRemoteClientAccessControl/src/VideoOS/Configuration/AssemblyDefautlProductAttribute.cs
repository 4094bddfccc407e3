using System;

namespace VideoOS.Configuration
{
    /// <summary>
    /// The product that an assembly belongs to by default, and the suffix that its name takes.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly)]
    internal sealed class AssemblyDefautlProductAttribute : Attribute
    {
        public AssemblyDefautlProductAttribute(string product, string suffix)
        {
            Product = product;
            Suffix = suffix;
        }

        public string Product { get; }

        public string Suffix { get; }
    }
}
