using VideoOS.SoftwareManager.Core.Arguments.Interfaces;

namespace VideoOS.SoftwareManager.Core.Arguments
{
    /// <summary>
    /// Information about a single paramter for the SCS install
    /// </summary>
    internal class Argument : IArgument
    {
        /// <summary>
        /// The values are stored as given, and the object cannot be changed after construction.
        /// </summary>
        public Argument(string name, string value, string description)
        {
            Name = name;
            Value = value;
            Description = description;
        }

        /// <summary>
        /// Written in the installationParamters.xml file. Used to identify the parameter.
        /// </summary>
        public string Name { get; private set; }

        public string Description { get; private set; }

        public string Value { get; private set; }

    }
}
