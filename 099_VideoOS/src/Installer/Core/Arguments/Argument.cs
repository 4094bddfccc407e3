using VideoOS.Installer.Core.Arguments.Interfaces;

namespace VideoOS.Installer.Core.Arguments
{
    /// <summary>
    /// One named argument read from, or written to, an arguments XML file.
    /// </summary>
    internal class Argument : IArgument
    {
        public Argument(string name, string value, string description)
        {
            Name = name;
            Value = value;
            Description = description;
        }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public string Value { get; private set; }
    }
}
