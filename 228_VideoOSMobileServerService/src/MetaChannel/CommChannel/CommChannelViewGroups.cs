/*
 * Answers client requests for view and camera trees taken from the user's ViewGroupDataSource.
 * CreateViewGroupDataSource builds that source from the user context and login details, passing
 * item-type lists and a smart map switch derived from client support and server configuration. The
 * constructor takes the source from the user context and registers all its carousels with the
 * CarouselsManager. Each request handler picks a tree, removes empty folders and views unless the
 * client asked to keep them, and attaches the serialized result to the command.
 */
using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable;
using VideoOS.Mobile.Portable.MetaChannel;
using VideoOS.Mobile.Portable.VideoChannel.Params;
using VideoOS.Mobile.Server.Service.Configuration;
using VideoOS.Mobile.Server.Service.Utilities;
using VideoOS.Mobile.Server.Service.VideoSource;
using VideoOS.Mobile.Server.Service.ViewGroups;
using VideoOS.Mobile.Server.Service.MetaChannel.Helpers;
using VideoOS.Mobile.Portable.ViewGroupItem;

namespace VideoOS.Mobile.Server.Service.MetaChannel.CommChannel
{
    internal class CommChannelViewGroups
    {
        private readonly ViewGroupDataSource _viewGroupData;

        public CommChannelViewGroups(ICommChannelUserContext iUserContext, CarouselsManager carouselsManager)
        {
            _viewGroupData = iUserContext.ViewGroup;
            carouselsManager.AddRange(_viewGroupData.AllCarousels);
        }

        public static ViewGroupDataSource CreateViewGroupDataSource(ICommChannelUserContext iUserContext, ILoginDetails loginDetails)
        {
            Log.TraceBegin(Log.Instance);
            List<ViewItemType> exceptionTypes = new List<ViewItemType>();

            // Carousel goes into the first list only when the client reports no carousel support.
            if (loginDetails.LoginParams.SupportsCarousel == false)
            {
                exceptionTypes.Add(ViewItemType.Carousel);
            }

            List<ViewItemType> exceptionSmartMapTypes = new List<ViewItemType>();
            // The microphone type is added only when the server allows outgoing audio and the
            // client supports audio-in.
            if (DrarivelConfiguration.Instance.OutgoingAudioEnabled && loginDetails.LoginParams.SupportsAudioIn)
            {
                exceptionSmartMapTypes.Add(ViewItemType.MicrophoneInViewItem);
            }
            // Either pairing is enough: incoming audio enabled with client audio-out support, or
            // outgoing audio enabled with client speaker audio-in support.
            if ((DrarivelConfiguration.Instance.IncomingAudioEnabled && loginDetails.LoginParams.SupportsAudioOut) ||
                (DrarivelConfiguration.Instance.OutgoingAudioEnabled && loginDetails.LoginParams.SupportsSpeakerAudioIn))
            {
                exceptionSmartMapTypes.Add(ViewItemType.SpeakerInViewItem);
            }

            ViewGroupDataSource viewGroupData = new ViewGroupDataSource();
            // Smart map needs both the server feature flag and client support.
            var smartMapEnabled = ServerFeaturesFlags.SmartMapEnabled() && loginDetails.LoginParams.SupportsSmartMap;
            viewGroupData.Initialize(iUserContext.UserContext, exceptionTypes, exceptionSmartMapTypes, smartMapEnabled, iUserContext.DescriptionCache);
            Log.TraceEnd(Log.Instance);
            return viewGroupData;
        }

        public ErrorCodes ProcessCommandGetAllViewsAndCameras(Command tCommand, string tChannelID, VideoOS.Mobile.MetaChannel.IInputResponse iResponse)
        {
            var viewParams = new VideoOS.Mobile.Portable.VideoChannel.Params.ViewParams(tCommand, 3u);

            // All views and cameras.
            ViewGroupTree allViewsTree = _viewGroupData.AllViewsAndCameras.ViewTree;
            // Here IncludeEmptyItems alone decides pruning; ProcessCommandGetViews also requires
            // the mask bit to be set.
            if (!viewParams.IncludeEmptyItems)
            {
                allViewsTree = ViewGroupTreeSrv.RemoveEmptyFoldersAndViews(allViewsTree);
            }
            Portable.MetaChannel.CommEntries.AllSubItems allSubViews = new Portable.MetaChannel.CommEntries.AllSubItems(allViewsTree, ThumbnailManager.Instance);
            // Replaces any existing Items with a single entry holding the whole tree; this handler
            // always returns OK.
            tCommand.Items = new List<Portable.MetaChannel.CommEntries.SerializableItem>
            {
                allSubViews.AllItems
            };
           
            return ErrorCodes.OK;
        }

        public ErrorCodes ProcessCommandGetViews(Command tCommand, string tChannelID, VideoOS.Mobile.MetaChannel.IInputResponse iResponse)
        {
            var responseCode = ErrorCodes.OK;
            var parentId = Guid.Empty; // Default is to set all SubViews in Command

            // A missing ViewId key or a malformed GUID is swallowed, leaving parentId as
            // Guid.Empty.
            try
            {
                parentId = new Guid(tCommand.GetDictionary(Command.ParamsType.Input)["ViewId"]);
            }
            catch { }
            ViewGroupTree tWantedViewTree = null;
            // The three well-known root ids map to whole trees; any other id is searched for in
            // the public, then private, then all-cameras tree, and the first match wins.
            if (parentId == VideoOS.Mobile.Portable.ViewGroupItem.ViewGroupTree.PublicViewsGuid)
            {
                tWantedViewTree = _viewGroupData.PublicViews.ViewTree;
            }
            else if (parentId == VideoOS.Mobile.Portable.ViewGroupItem.ViewGroupTree.PrivateViewsGuid)
            {
                tWantedViewTree = _viewGroupData.PrivateViews.ViewTree;
            }
            else if (parentId == VideoOS.Mobile.Portable.ViewGroupItem.ViewGroupTree.AllCamerasFolderGuid)
            {
                // When the all-cameras view is disabled, the tree stays null and the request ends
                // with ProcomErrorViewNotFound.
                if (DrarivelConfiguration.Instance.AllCamerasViewEnabled)
                {
                    tWantedViewTree = _viewGroupData.AllCamerasView.ViewTree;
                }
            }
            else
            {
                // Is it a view in the tree
                tWantedViewTree = _viewGroupData.PublicViews.ViewTree.GetItem(parentId);
                if (tWantedViewTree == null)
                {
                    tWantedViewTree = _viewGroupData.PrivateViews.ViewTree.GetItem(parentId);
                }
                if (tWantedViewTree == null)
                {
                    tWantedViewTree = _viewGroupData.AllCamerasView.ViewTree.GetItem(parentId);
                }
            }

            var viewParams = new VideoOS.Mobile.Portable.VideoChannel.Params.ViewParams(tCommand, 3u);
            // Empty items are kept only when the client both set the IncludeEmptyItems mask bit
            // and asked for them; if the parameter is absent, the tree is pruned.
            if (!(viewParams.CheckForMask(Portable.VideoChannel.Params.ViewParamsHelper.ParamMask.IncludeEmptyItems) && viewParams.IncludeEmptyItems))
            {
                // Remove empty folders and views, as this is requested by the client (default).
                tWantedViewTree = VideoOS.Mobile.Server.Service.ViewGroups.ViewGroupTreeSrv.RemoveEmptyFoldersAndViews(tWantedViewTree);
            }

            // SubViews is assigned before the null check, so it is built from tWantedViewTree even
            // when no view was found.
            tCommand.SubViews = new Portable.MetaChannel.CommEntries.SubViews(tWantedViewTree, ThumbnailManager.Instance);
            // responseCode is not changed before this point, so in practice only a null tree leads
            // to ProcomErrorViewNotFound.
            if (responseCode == ErrorCodes.OK && tWantedViewTree == null)
            {
                responseCode = ErrorCodes.ProcomErrorViewNotFound;
            }

            return responseCode;
        }
    }
}
