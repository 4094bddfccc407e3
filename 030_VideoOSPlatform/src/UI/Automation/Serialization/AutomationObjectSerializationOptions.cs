/*
 * Option flags that control what each serialized object carries: the hash code is on by default,
 * type names and ToString text are off by default, and a ToString character limit defaults to 100.
 */
namespace VideoOS.Platform.UI.Automation.Serialization
{
    internal class AutomationObjectSerializationOptions
    {
        public bool IncludeHashCode { get; set; } = true;

        public bool IncludeTypeName { get; set; }

        public bool IncludeAssemblyQualifiedTypeName { get; set; }

        public bool IncludeToStringValue { get; set; }

        public int ToStringValueMaxCharacterCount { get; set; } = 100;
    }
}
