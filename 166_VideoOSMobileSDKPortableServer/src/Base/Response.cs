/*
 * Typed response wrappers built from a server reply Command. Each passes the command to
 * BaseCommandResponse and then extracts one payload, either from the command's Items or from its
 * response-parameter dictionary. CommandAsyncResult creates them after ProcessResult has converted
 * the reply's parameters.
 */
using System;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.Interfaces;
using VideoOS.Mobile.Portable.Log;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.MetaChannel.CommEntries;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.SDK.Portable.Server.Base.Connection;
using VideoOS.Mobile.SDK.Portable.Server.Base.Video;

namespace VideoOS.Mobile.SDK.Portable.Server.Base
{
    public class AddressBookServiceResponse : BaseCommandResponse
    {
        public ServerConfigurationParams ServerConfigurationParams { get; private set; }
        public AddressBookServiceResponse(Command command) : base(command)
        {
            // Reads the server configuration fields from the response parameters. The same class
            // serves create, update and delete replies.
            ServerConfigurationParams = new ServerConfigurationParams(command, 2047u, Command.ParamsType.Response);
        }
    }

    public class GetInvitationLinksResponse : BaseCommandResponse
    {
        public InvitationParams InvitationParams { get; private set; }
        public GetInvitationLinksResponse(Command command) : base(command)
        {
            InvitationParams = new InvitationParams(command, 125u, Command.ParamsType.Response); 
        }
    }


    public class GetInvestigationsResponse : BaseCommandResponse
    {
        public System.Collections.Generic.IEnumerable<IInvestigationEntry> Investigations { get; private set; }
        public GetInvestigationsResponse(Command command)
            : base(command)
        {
            Investigations = SerializableInvestigation.GetImplementersList(command.Items);
        }
    }

    public class CreateInvestigationResponse : BaseCommandResponse
    {
        public Guid InvestigationId { get; private set; }
        public CreateInvestigationResponse(Command command)
            : base(command)
        {
            // Reads ItemId from the response dictionary, which ProcessResult fills before
            // OnCommand. A value that is not a valid Guid string makes the Guid constructor throw,
            // and ProcessResult then reports NotProcessed.
            InvestigationId = new Guid(command.GetDictionary(Command.ParamsType.Response)["ItemId"]);
        }
    }

    public class LiveMessageResponse : BaseCommandResponse
    {
        public LiveMessageResponse(Command command) : base(command)
        {
            Notifications = SerializableNotificationParams.GetNotificationParams(command.Items);
        }
        public System.Collections.Generic.IEnumerable<NotificationData> Notifications { get; private set; }
    }


    public class ConnectResponse : BaseCommandResponse
    {
        public ConnectResponse(Command command)
            : base(command)
        {
            Servers = SerializableServerEndpoint.GetServerEndPoints(command.Items);
        }

        /// <summary>
        /// Unlike the other payload properties in these classes, this one has a public setter.
        /// </summary>
        public System.Collections.Generic.List<ServerEndpoint> Servers { get; set; }
    }

    public class GetBannersResponse : BaseCommandResponse
    {
        public System.Collections.Generic.IEnumerable<SerializableItem> BannerList { get; private set; }
        public GetBannersResponse(Command command)
            : base(command)
        {
            // The reply's items are stored as they are, with no conversion.
            BannerList = command.Items;
        }
    }
}
