/*
 * Binds configuration to a settings type and enforces its data-annotation rules, throwing instead
 * of returning invalid settings.
 */
namespace VideoOS.DataCollector.Service.Common.ExtensionMethods
{
    public static class ConfigurationExtensions
    {
        public static T GetValid<T>(this IConfiguration configuration)
        {
            var settings = configuration.Get<T>();

            if (settings is null)
                throw new InvalidOperationException($"Configuration with type '{typeof(T)}' is null");

            // Passing true validates every annotated property, not just the required ones.
            Validator.ValidateObject(settings, new ValidationContext(settings), true);

            return settings;
        }
    }
}
