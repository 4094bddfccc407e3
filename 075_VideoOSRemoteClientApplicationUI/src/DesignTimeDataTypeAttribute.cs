using System;

namespace VideoOS.RemoteClient.Application.UI
{
    /// <summary>
    /// Marks a design-time view model with the full name of the run-time view model whose data it stands for in the designer.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public sealed class DesignTimeDataTypeAttribute : Attribute
    {
        public DesignTimeDataTypeAttribute(string typeName)
        {
            TypeName = typeName;
        }

        /// <summary>
        /// The full name of the run-time view model.
        /// </summary>
        public string TypeName { get; }
    }
}
