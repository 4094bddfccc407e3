using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
namespace VideoOS.Mobile.SDK.Portable.Server.Base.CommandResults
{
    /// <summary>
    /// Encapsulate the response of <see cref="ICommands.GetSubItemsCmd"/>.
    /// </summary>
    public class GetSubItemsResponse : BaseCommandResponse
    {
        /// <summary>
        /// A list of item structures corresponding with the requested <see cref="ViewGroupType">group subitems</see> requested by the client.
        /// <para>This could be <see cref="ViewGroupType.ServerGroup">Servers</see>, <see cref="ViewGroupType.CameraGroup">Cameras</see>, <see cref="ViewGroupType.MicrophoneGroup">Microphones</see>, <see cref="ViewGroupType.SpeakerGroup">Speakers</see>, <see cref="ViewGroupType.InputGroup">Inputs</see> or <see cref="ViewGroupType.OutputGroup">Outputs</see></para>
        /// </summary>
        public SubViews SubItems { get; private set; }

        /// <summary>
        /// Create an instance containing the <see cref="Portable.MetaChannel.Command"/> <paramref name="command"/> information.
        /// </summary>
        /// <param name="command">The contained command.</param>
        public GetSubItemsResponse(Command command)
            : base(command)
        {
            // The SubViews object is exposed without copying; which group types it holds depends
            // on the request.
            SubItems = command.SubViews;
        }
        /// <summary>
        /// Construct an instance using the information in <paramref name="other"/>.
        /// </summary>
        public GetSubItemsResponse(BaseCommandResponse other)
            : this(other.Command)
        {
        }
    }
}
