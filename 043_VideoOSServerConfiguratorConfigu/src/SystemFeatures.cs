using System;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary>
    /// Features for the components
    /// </summary>
    public enum SystemFeature
    {
        /// <summary>
        /// No system feature defined
        /// </summary>
        None,
        /// <summary>
        /// Defines the configuration element as being part of the Management Server
        /// </summary>
        IsManagementServer
    }

    /// <summary>
    /// Extension class for the <see cref="SystemFeature"/> enum
    /// </summary>
    public static class SystemFeatureExtension
    {
        /// <summary>
        /// Extension method for conversion from <see cref="SystemFeature"/> to <see cref="Interfaces.SystemFeature"/>
        /// </summary>
        /// <param name="source">the <see cref="SystemFeature"/> value</param>
        /// <returns><see cref="Interfaces.SystemFeature"/> value</returns>
        public static Interfaces.SystemFeature ToDataModel(this SystemFeature source)
        {
            // Each local value maps to the contract value of the same name; adding a member to
            // either enum needs a case here and in FromDataModel, or conversion throws.
            switch (source)
            {
                case SystemFeature.None:
                    return Interfaces.SystemFeature.None;

                case SystemFeature.IsManagementServer:
                    return Interfaces.SystemFeature.IsManagementServer;

                // Only reached for values outside the declared members, such as a cast integer;
                // the message uses the invariant culture so it does not vary with the UI culture.
                default:
                    throw new ArgumentException(FormattableString.Invariant($"Unexpected value of {nameof(source)}: The value was {source}"));
            }
        }

        /// <summary>
        /// Extension method for conversion from <see cref="Interfaces.SystemFeature"/> to <see cref="SystemFeature"/>
        /// </summary>
        /// <param name="source">the <see cref="Interfaces.SystemFeature"/> value</param>
        /// <returns><see cref="SystemFeature"/> value</returns>
        public static SystemFeature FromDataModel(this Interfaces.SystemFeature source) 
        { 
            // Mirror of ToDataModel, so a value converted one way and back comes out unchanged.
            switch (source) 
            {
                case Interfaces.SystemFeature.None: 
                    return SystemFeature.None;

                case Interfaces.SystemFeature.IsManagementServer: 
                    return SystemFeature.IsManagementServer;

                default: 
                    throw new ArgumentException(FormattableString.Invariant($"Unexpected value of {nameof(source)}: The value was {source}"));
            } 
        }
    }
 }
