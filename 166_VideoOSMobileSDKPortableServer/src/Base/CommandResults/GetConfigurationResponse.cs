using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetConfigurationCmd"/>.
    /// </summary>
    public class GetConfigurationResponse : BaseCommandResponse
    {
        /// <summary>
        /// The <see cref="ConfigurationItem"/> with all the configuration values the client can use.
        /// </summary>
        public ConfigurationItem ConfigurationItem { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="Portable.MetaChannel.Command"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetConfigurationResponse(Command command)
            : base(command)
        {
            // The configuration object from the command is exposed as is.
            ConfigurationItem = command.Configuration;
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetConfigurationResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
