using System;

namespace VideoOS.GisMapSharedData.DataContracts.Attributes
{
    /// <summary>
    /// This attribute is used to identify a property that does not behave as expected:
    /// All properties should always be annotated by this attribute.
    /// The unknown types are hidden by the class containing the same property, so it will be serialized under a different name.
    /// Attribute should only be used as property decoration
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false, Inherited = false)]
    public sealed class DataPropertyAttribute : Attribute
    {
    }
}
