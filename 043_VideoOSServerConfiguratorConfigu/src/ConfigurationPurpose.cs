using System;

namespace VideoOS.ServerConfigurator.ConfigurationProvider
{
    /// <summary> 
    /// The different purposes of a configuration element.
    /// </summary> 
    public enum ConfigurationPurpose
    {
        /// <summary>
        /// No purpose specified.
        /// </summary> 
        None,

        /// <summary>
        /// Configuration element for change hostname
        /// </summary>
        ChangeHostName
    }

    /// <summary>
    /// Extension class for the <see cref="ConfigurationPurpose"/> enum
    /// </summary>
    public static class ConfigurationPurposeExtension
    {
        /// <summary>
        /// Extension method for conversion from <see cref="ConfigurationPurpose"/> to <see cref="Interfaces.ConfigurationPurpose"/>
        /// </summary>
        /// <param name="source">the <see cref="ConfigurationPurpose"/> value</param>
        /// <returns><see cref="Interfaces.ConfigurationPurpose"/> value</returns>
        public static Interfaces.ConfigurationPurpose ToDataModel(this ConfigurationPurpose source)
        {
            // Each local purpose maps to the contract purpose of the same name; a new member in
            // either enum needs a case in both methods, or conversion throws.
            switch (source)
            {
                case ConfigurationPurpose.None:
                    return Interfaces.ConfigurationPurpose.None;

                case ConfigurationPurpose.ChangeHostName:
                    return Interfaces.ConfigurationPurpose.ChangeHostName;

                // Reached only for values outside the declared members, for example an integer
                // cast to the enum or a member added without a case here.
                default:
                    throw new ArgumentException(FormattableString.Invariant($"Unexpected value of {nameof(source)}: The value was {source}"));
            }
        }

        /// <summary>
        /// Extension method for conversion from <see cref="Interfaces.ConfigurationPurpose"/> to <see cref="ConfigurationPurpose"/>
        /// </summary>
        /// <param name="source">the <see cref="Interfaces.ConfigurationPurpose"/> value</param>
        /// <returns><see cref="ConfigurationPurpose"/> value</returns>
        public static ConfigurationPurpose FromDataModel(this Interfaces.ConfigurationPurpose source)
        {
            // Mirror of ToDataModel, so converting to the contract and back returns the starting
            // value.
            switch (source)
            {
                case Interfaces.ConfigurationPurpose.None:
                    return ConfigurationPurpose.None;

                case Interfaces.ConfigurationPurpose.ChangeHostName:
                    return ConfigurationPurpose.ChangeHostName;

                default:
                    throw new ArgumentException(FormattableString.Invariant($"Unexpected value of {nameof(source)}: The value was {source}"));
            }
        }
    }
}
