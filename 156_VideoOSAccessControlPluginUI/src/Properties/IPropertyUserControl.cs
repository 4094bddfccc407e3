using System;
using VideoOS.Platform.AccessControl.Internal.Data;

namespace VideoOS.AccessControl.Plugin.UI.Properties
{
    /// <summary>
    /// The editor of one property of an access control system, chosen by the definition's value
    /// type (AccessControlValueTypes).
    /// </summary>
    public interface IPropertyUserControl
    {
        AccessControlPropertyDefinition AccessControlPropertyDefinition { get; }

        /// <summary>
        /// The value as it is stored in the property.
        /// </summary>
        string Value { get; }

        event EventHandler ValueChanged;

        void Init(AccessControlPropertyDefinition accessControlPropertyDefinition, string value);

        bool Validate(out string errorString);
    }
}
