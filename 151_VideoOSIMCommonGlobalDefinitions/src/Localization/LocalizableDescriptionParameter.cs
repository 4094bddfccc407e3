/*
 * Holds a key, a type and a string value describing one parameter of a localizable description,
 * read-only after construction. The constructor rejects null for any of the three, so consumers
 * never see a null member.
 */
using System;

namespace VideoOS.IM.Common.GlobalDefinitions.Localization
{
    public class LocalizableDescriptionParameter
    {
        public string Key { get; }
        public Type Type { get; }
        public string Value { get; }

        public LocalizableDescriptionParameter(string key, Type type, string value)
        {
            Key = key ?? throw new ArgumentNullException(nameof(key));
            Type = type ?? throw new ArgumentNullException(nameof(type));
            Value = value ?? throw new ArgumentNullException(nameof(value));
        }
    }
}
