using System.Globalization;
using System.Resources;
using VideoOS.LogServer.Resources;

namespace VideoOS.LogServer.AuditLog
{
    /// <summary>
    /// String retriever for log messages.
    /// </summary>
    internal class StringResourceReader : IStringResourceReader
    {
        private readonly ResourceManager _ressource;

        /// <summary>
        /// Initializes a new instance of the <see cref="StringResourceReader"/> class.
        /// </summary>
        public StringResourceReader()
        {
            // Strings are read from the resources embedded for the Strings type.
            _ressource = new ResourceManager(typeof(Strings));
        }

        /// <summary>
        /// Retrieves the string <paramref name="name"/> for the provided <paramref name="culture"/>.
        /// </summary>
        /// <param name="name">Name of the string.</param>
        /// <param name="culture">For which culture to retrieve the string.</param>
        /// <returns>The string for the culture.</returns>
        public string GetString(string name, CultureInfo culture)
        {
            // ResourceManager falls back to parent cultures and then to the neutral resources. It
            // returns null when the name exists nowhere.
            return _ressource.GetString(name, culture);
        }
    }
}
