/*
 * Reads named strings from the Resources.Strings set through a ResourceManager, which falls back
 * to parent cultures and default resources and may return null for an unknown name.
 */
using System.Globalization;
using System.Resources;

namespace VideoOS.Transact.Common.AuditLog
{
    internal class StringResourceReader : IStringResourceReader
    {
        private readonly ResourceManager _resource;

        public StringResourceReader()
        {
            _resource = new ResourceManager(typeof(Resources.Strings));
        }

        public string GetString(string name, CultureInfo culture)
        {
            return _resource.GetString(name, culture);
        }
    }
}
