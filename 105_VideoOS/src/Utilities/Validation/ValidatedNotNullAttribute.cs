using System;

namespace VideoOS.Utilities.Validation
{
    /// <summary>
    /// Tells code analysis that a parameter marked with it is checked for null by the method.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter)]
    public sealed class ValidatedNotNullAttribute : Attribute
    {
    }
}
