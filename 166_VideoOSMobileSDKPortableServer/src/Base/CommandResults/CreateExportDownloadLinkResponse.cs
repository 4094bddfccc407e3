using VideoOS.Mobile.Portable.MetaChannel;
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.CreateExportDownloadLinkCmd"/>.
    /// </summary>
    public class CreateExportDownloadLinkResponse : BaseCommandResponse
    {
        /// <summary>
        /// The download link to the requested export
        /// </summary>
        public string ExportLink { get; private set; } = null;

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public CreateExportDownloadLinkResponse(Command command)
            : base(command)
        {
            // The link is taken from the reply's output parameters.
            var retval = command.GetDictionary(Command.ParamsType.Output);

            // With no ExportLink key, ExportLink stays null; callers should check it before use.
            if (retval.ContainsKey("ExportLink"))
            {
                ExportLink = retval["ExportLink"];
            }
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public CreateExportDownloadLinkResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
