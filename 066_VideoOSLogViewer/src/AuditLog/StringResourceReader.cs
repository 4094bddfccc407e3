/*
 * Reads named strings for a given culture from the Strings resources through a ResourceManager;
 * AuditLogger creates this reader when no other is supplied.
 */
using System.Globalization;
using System.Resources;
using VideoOS.LogViewer.Resources;

namespace VideoOS.LogViewer.AuditLog
{
    internal class StringResourceReader : IStringResourceReader
    {
        private readonly ResourceManager _ressource;

        public StringResourceReader()
        {
            _ressource = new System.Resources.ResourceManager(typeof(Strings));
        }

        public string GetString(string name, CultureInfo culture)
        {
            return _ressource.GetString(name, culture);
        }
    }
}
