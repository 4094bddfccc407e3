using System;
using System.Collections.Generic;
using System.Linq;
using VideoOS.Mobile.Portable.ViewGroupItem;
using VideoOS.Mobile.Server.Service.ApiGateway;
using VideoOS.Mobile.Server.Service.MetaChannel.Helpers;
using VideoOS.Platform;

namespace VideoOS.Mobile.Server.Service.ViewGroups
{
    /// <summary>
    /// The views a session's user sees, read once at login from the user's VMS configuration: the public
    /// view groups, the user's private one, all cameras (the user-defined hierarchy), and the three together;
    /// and the carousels that the views hold.
    /// </summary>
    internal class ViewGroupDataSource
    {
        /// <summary>
        /// The names that the private view group has (the management server's id of it, or the client's
        /// identity of it once mapped), as the command service compares them.
        /// </summary>
        private static readonly Guid[] PrivateViewGroupNames =
        {
            new Guid("4BF8A8B0-54AB-4E82-994F-98D8E9584176"),
            new Guid("F898DAC0-F1A3-4cde-8103-54A9F73DAFDD")
        };

        public ViewGroupsDatas PublicViews { get; } = new ViewGroupsDatas();
        public ViewGroupsDatas PrivateViews { get; } = new ViewGroupsDatas();
        public ViewGroupsDatas AllCamerasView { get; } = new ViewGroupsDatas();
        public ViewGroupsDatas AllViewsAndCameras { get; } = new ViewGroupsDatas();
        public List<Item> AllCarousels { get; } = new List<Item>();

        public const string CarouselInterval = "CarouselInterval";

        /// <summary>
        /// Reads the views; items of the excepted types are left out, and with the smart map the cameras
        /// carry their GPS information and their related devices of the smart map's types.
        /// </summary>
        public void Initialize(UserContext userContext, List<ViewItemType> exceptionTypes,
            List<ViewItemType> exceptionSmartMapTypes, bool smartMapEnabled, DescriptionCache descriptionCache)
        {
            var configuration = userContext.Configuration;
            Item GetItem(Guid id, ViewItemType type) =>
                configuration.GetItem(id, ViewGroupDataHelper.GetKindByViewItemType(type));

            var privateTree = new ViewGroupTree(ViewItemType.Group, ViewGroupTree.PrivateViewsName,
                ViewGroupTree.PrivateViewsGuid, Guid.Empty);
            foreach (var groupInfo in configuration.GetViewGroups())
            {
                var isPrivate = Guid.TryParse(groupInfo.Name, out var nameId) && PrivateViewGroupNames.Contains(nameId);
                var tree = isPrivate ? privateTree : new ViewGroupTree(ViewItemType.Group, groupInfo.Name, groupInfo.Id, Guid.Empty);
                var xml = configuration.GetViewGroup(groupInfo.Id)?.ViewGroupData?.ViewGroupDataXml;
                if (xml != null)
                {
                    tree.InternalLoadFromXML(xml.GetXElement(), GetItem, smartMapEnabled, descriptionCache);
                }

                var datas = isPrivate ? PrivateViews : PublicViews;
                datas.GroupsInfos.Add(new ViewGroupData { ViewTree = tree, GroupInfo = groupInfo });
                if (!isPrivate)
                {
                    PublicViews.ViewTree.AddSubItem(tree);
                }
            }

            PrivateViews.SetViewTree(privateTree);
            var camerasTree = new ViewGroupTree(ViewItemType.Group, ViewGroupTree.AllCamerasViewName,
                ViewGroupTree.AllCamerasFolderGuid, Guid.Empty);
            camerasTree.LoadFromItemList(configuration.GetItems(ItemHierarchy.UserDefined), smartMapEnabled, descriptionCache);
            AllCamerasView.SetViewTree(camerasTree);

            foreach (var datas in new[] { PublicViews, PrivateViews, AllCamerasView })
            {
                datas.SetViewTree(datas.ViewTree.RemoveItems(node => exceptionTypes.Contains(node.ItemType)));
                if (smartMapEnabled)
                {
                    ViewGroupDataHelper.AddRelatedDevices(datas.ViewTree, userContext, exceptionSmartMapTypes, true, descriptionCache);
                }
            }

            var allTree = new ViewGroupTree(ViewItemType.Group, null, ViewGroupTree.AllViewsAndCamerasGuid, Guid.Empty);
            allTree.AddSubItem(PublicViews.ViewTree);
            allTree.AddSubItem(PrivateViews.ViewTree);
            allTree.AddSubItem(AllCamerasView.ViewTree);
            AllViewsAndCameras.SetViewTree(allTree);

            foreach (var carousel in PublicViews.ViewTree.Descendants(ViewItemType.Carousel)
                         .Concat(PrivateViews.ViewTree.Descendants(ViewItemType.Carousel)))
            {
                var members = carousel.GetMembersList().OfType<ViewGroupTree>()
                    .Select(member => new { member.CameraTimeout, Camera = GetItem(member.CameraId, ViewItemType.Camera) })
                    .Where(member => member.Camera != null).ToList();
                var cameras = members.Select(member => member.Camera).ToList();
                var item = new Item(new FQID(cameras.FirstOrDefault()?.FQID.ServerId, Guid.Empty, carousel.ItemId,
                    FolderType.No, CarouselsManager.CarouselKind), carousel.ItemName);
                item.SetChildren(cameras);
                // The carousel's interval and each camera's show time (seconds), for the carousel's video source.
                item.Properties[CarouselInterval] = (carousel as ViewGroupTree)?.CameraTimeout.ToString();
                for (var index = 0; index < members.Count; index++)
                    item.Properties[CarouselInterval + index] = members[index].CameraTimeout.ToString();
                AllCarousels.Add(item);
            }
        }
    }
}
