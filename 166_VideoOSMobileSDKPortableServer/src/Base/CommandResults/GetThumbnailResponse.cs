using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetThumbnailCmd"/>.
    /// </summary>
    public class GetThumbnailResponse : BaseCommandResponse
    {
        /// <summary>
        /// A thumbnail image associated with the request.
        /// </summary>
        public byte[] Thumbnail { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="BaseCommandResponse"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetThumbnailResponse(Command command)
            : base(command)
        {
            // The output parameters are read before checking the binary thumbnail.
            var retval = command.GetDictionary(Command.ParamsType.Output);

            // The thumbnail object on the command takes priority over the "Thumbnail" output
            // parameter.
            if (command.Thumbnail != null)
            {
                Thumbnail = command.Thumbnail.ToByteArray();
            }
            else if (retval.ContainsKey("Thumbnail"))
            {
                // Otherwise the parameter string is converted; with neither source, Thumbnail
                // stays null.
                Thumbnail = VideoOS.Mobile.Portable.MetaChannel.CommEntries.Thumbnail.ToByteArray(retval["Thumbnail"]);
            }
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetThumbnailResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
