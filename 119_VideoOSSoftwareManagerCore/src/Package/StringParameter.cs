/*
 * Defines a text-valued parameter that remembers its default. The display, visibility, read-only
 * and empty-handling options go to the base Parameter constructor.
 */
namespace VideoOS.SoftwareManager.Core.Package
{
    public class StringParameter : Parameter
    {
        protected string _defaultValue;

        public StringParameter(string displayName,
            string description,
            string name,
            string defaultValue,
            bool visible,
            bool readOnly,
            bool emptyAllowed,
            bool omitIfEmpty)
        : base(displayName, description, name, visible, readOnly, emptyAllowed, omitIfEmpty)
        {
            _defaultValue = defaultValue;
            // Seeding the inherited value with the default means the parameter holds its default
            // until it is changed elsewhere.
            _value = defaultValue;
        }

        public string DefaultValue
        {
            get { return _defaultValue; }
        }
    }
}
