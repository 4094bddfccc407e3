/*
 * Read side of application settings: the culture used for user-interface text.
 */
using System.Globalization;

namespace VideoOS.ServerConfigurator.Interfaces
{
    public interface IApplicationSettingsQueryModel
    {
        CultureInfo ApplicationUICulture { get; }
    }
}
