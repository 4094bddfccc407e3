using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using VideoOS.Common.Integration;
using VideoOS.Common.SharedComponent;
using VideoOS.WebService.Common.ServerCommandService;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Class to handle the view handling from the ServerCommandService. 
    /// </summary>
    internal static class ServerCommandServiceViewHandling
    {
        /// <summary>
        /// Id of the root group that all Smart Client view groups hang under; it is itself never
        /// listed as a view group.
        /// </summary>
        private static string _smartClientRootGroupId = "430C2FE2-B233-42DA-B508-1A22EF03383D";

        /// <summary>
        /// Shared with ServerIViewGroup so that new groups are created with the same structure type
        /// these queries filter on.
        /// </summary>
        internal static  ServerGroup.EnumStructureType _viewGroupStructureType = ServerGroup.EnumStructureType.ViewGroup;

        #region ViewHandling interface

        /// <summary>
        /// Returns a list of top view groups that are accessible to the user.
        /// </summary>
        /// <returns>Array of ViewGroupInfos.</returns>
        public static VideoOS.WebService.Common.ServerCommandService.ViewGroupInfo[] GetViewGroups(IGeminiRequestContext requestContext)
        {
            try
            {
                if (requestContext == null)
                {
                    throw new ArgumentNullException("requestContext");
                }

                var returnList = new List<VideoOS.WebService.Common.ServerCommandService.ViewGroupInfo>();

                List<ServerGroup> allSmartClientGroups = new List<ServerGroup>();

                // Add the private groups
                var privateViewGroupId = VideoOS.Common.Integration.CommonIds.PrivateViewGroupId;
                // The calling user's own private group is listed first and is the only private
                // group added; other users' private groups are not queried.
                ServerGroup privateGroups = ServerGroup.QueryPrivateViewGroup(requestContext, requestContext.AuthenticatedUserSid);
                allSmartClientGroups.Add(privateGroups);

                // This query applies no security, so every group it returns must pass IsPermitted
                // below before it reaches the caller.
                ServerGroup[] serverGroups = ServerGroup.QueryServerGroupsByParentGroupIdNoSecurity(requestContext, _viewGroupStructureType, _smartClientRootGroupId);
                // The shared private view group and the root group are dropped here; the private
                // group was already added above as the user's own copy.
                allSmartClientGroups.AddRange(serverGroups.Where(s => !string.Equals(s.Id, privateViewGroupId.ToString(), StringComparison.OrdinalIgnoreCase) && !string.Equals(s.Id, _smartClientRootGroupId, StringComparison.OrdinalIgnoreCase)));

                foreach (ServerGroup sg in allSmartClientGroups)
                {
                    // The shared private id is checked again because the group returned by
                    // QueryPrivateViewGroup is not covered by the filter above.
                    ServerGroup serverGroup = sg;

                    // Skip groups that carry the shared private view group id.
                    if (string.Equals(serverGroup.Id, privateViewGroupId.ToString(), StringComparison.OrdinalIgnoreCase))
                    {
                        continue;
                    }

                    bool readAllowed;
                    bool updateAllowed;
                    // Permission is checked on the root view group of the object, so a child
                    // inherits read and operate rights from its top-level group.
                    IsPermitted(requestContext, requestContext.AuthenticatedUserSid, serverGroup.Id, out readAllowed, out updateAllowed);
                    if (readAllowed)
                    {
                        VideoOS.WebService.Common.ServerCommandService.ViewGroupInfo viewGroupInfo = new VideoOS.WebService.Common.ServerCommandService.ViewGroupInfo();
                        // Assumes group ids are GUID strings; any other id throws here and is
                        // routed to the exception handler.
                        viewGroupInfo.Id = new Guid(serverGroup.Id);
                        viewGroupInfo.Name = sg.Name;
                        viewGroupInfo.ReadOnly = !updateAllowed;
                        viewGroupInfo.ViewGroupType = VideoOS.WebService.Common.ServerCommandService.ViewGroupType.Normal;
                        // No last-modified user is tracked for these groups, so an empty string is
                        // returned rather than null.
                        viewGroupInfo.LastModifiedUser = string.Empty;
                        viewGroupInfo.LastModifiedTime = serverGroup.LastModified;
                        returnList.Add(viewGroupInfo);
                    }
                }

                return returnList.ToArray();
            }
            catch (Exception ex)
            {
                // The handler only records or translates the error; the rethrow keeps the original
                // exception and stack for WCF.
                WcfWebServiceManagerExceptionHandler handler = new WcfWebServiceManagerExceptionHandler();
                handler.HandleException(ex);
                throw;
            }
        }

        /// <summary>
        /// Returns a ViewGroup instance.
        /// </summary>
        /// <param name="viewGroupId">The viewgroup to look for.</param>
        /// <returns>ViewGroup</returns>
        public static VideoOS.WebService.Common.ServerCommandService.ViewGroup GetViewGroupData(IGeminiRequestContext requestContext, Guid viewGroupId)
        {
            try
            {
                if (requestContext == null)
                {
                    throw new ArgumentNullException("requestContext");
                }

                VideoOS.WebService.Common.ServerCommandService.ViewGroup viewGroup = null;

                ServerGroup parentGroup;
                try
                {
                    // Only groups directly under the Smart Client root are found here; a missing
                    // group is treated as a possible private group instead of an error.
                    parentGroup = ServerGroup.QueryServerGroupByParentGroupId(requestContext, _smartClientRootGroupId, viewGroupId.ToString());
                }
                catch (ServerGroupNotFoundException)
                {
                    parentGroup = null;
                }

                string groupName = string.Empty;
                var privateViewGroupId = VideoOS.Common.Integration.CommonIds.PrivateViewGroupId;
                bool allowed = false;
                bool writable = false;
                if (parentGroup == null)
                {
                    // If not found, it is private - so validate that it is in the private viewgroup of the requesting user
                    ServerGroup privateRootGroup;
                    try
                    {
                        // Any failure here counts as no private root, and then the request falls
                        // through and returns null.
                        privateRootGroup = ServerGroup.QueryServerGroupByParentGroupId(requestContext, _smartClientRootGroupId, privateViewGroupId.ToString());
                    }
                    catch
                    {
                        privateRootGroup = null;
                    }
                    ServerGroup userPrivateGroup = null;
                    if (privateRootGroup != null)
                    {
                        userPrivateGroup = ServerGroup.QueryPrivateViewGroup(requestContext, requestContext.AuthenticatedUserSid);
                    }
                    if (privateRootGroup != null && userPrivateGroup != null)
                    {
                        // The requested id may be the user's private group itself or a group
                        // directly beneath it.
                        if (string.Equals(userPrivateGroup.Id, viewGroupId.ToString(), StringComparison.OrdinalIgnoreCase))
                        {
                            parentGroup = userPrivateGroup;
                        }
                        else
                        {
                            // This lookup is not wrapped, so a group that is neither the user's
                            // private group nor its child throws and surfaces through the outer
                            // handler.
                            parentGroup = ServerGroup.QueryServerGroupByParentGroupId(requestContext, userPrivateGroup.Id, viewGroupId.ToString());
                        }
                        // Private groups are shown under the private root's name instead of their
                        // own stored name.
                        groupName = privateRootGroup.Name;
                        allowed = true; // Only able to ask for this group if it is private.
                        writable = true; // Only private, and therefore writable.
                    }
                }
                else
                {
                    // Non-private groups go through the normal read and operate check on their
                    // root view group.
                    IsPermitted(requestContext, requestContext.AuthenticatedUserSid, parentGroup.Id, out allowed, out writable);
                }

                if (parentGroup != null)
                {
                    if (!allowed)
                    {
                        // A caller without read permission gets null, the same result as for a
                        // group that does not exist.
                        return null;
                    }

                    // Get basic data for the viewgroup.
                    VideoOS.WebService.Common.ServerCommandService.ViewGroupInfo viewGroupInfo = new VideoOS.WebService.Common.ServerCommandService.ViewGroupInfo();
                    viewGroupInfo.Id = new Guid(parentGroup.Id);
                    if (string.IsNullOrEmpty(groupName))
                    {
                        groupName = parentGroup.Name;
                    }
                    viewGroupInfo.Name = groupName;
                    viewGroupInfo.ReadOnly = !writable;
                    viewGroupInfo.ViewGroupType = VideoOS.WebService.Common.ServerCommandService.ViewGroupType.Normal;
                    viewGroupInfo.LastModifiedUser = string.Empty;
                    viewGroupInfo.LastModifiedTime = parentGroup.LastModified;
                    viewGroup = new VideoOS.WebService.Common.ServerCommandService.ViewGroup();
                    viewGroup.ViewGroupInfo = viewGroupInfo;
                    viewGroup.ViewGroupData = new VideoOS.WebService.Common.ServerCommandService.ViewGroupData();
                    // Data version 0 with XML version 2 is what is sent with the serialized
                    // hierarchy below.
                    viewGroup.ViewGroupData.DataVersion = 0;
                    viewGroup.ViewGroupData.XmlVersion = 2;

                    // Fill out all stuff for this group. 
                    // Get the hierarchy for the given group from the configuration.
                    string xmlHierarchy = VideoOS.Common.SharedComponent.ViewHandling.GetViewGroupData(GetViewGroupHierarchy(requestContext, parentGroup), new List<Guid> { new Guid(parentGroup.Id) });
                    // An empty result leaves ViewGroupDataXml unset rather than sending an empty
                    // document.
                    if (!string.IsNullOrEmpty(xmlHierarchy))
                    {
                        XmlDocument xmlDocument = new XmlDocument();
                        xmlDocument.LoadXml(xmlHierarchy);
                        viewGroup.ViewGroupData.ViewGroupDataXml = xmlDocument;
                    }

                    return viewGroup;
                }
            }
            catch (Exception ex)
            {
                WcfWebServiceManagerExceptionHandler handler = new WcfWebServiceManagerExceptionHandler();
                handler.HandleException(ex);
                throw;
            }

            // Reached when the group is neither a public top group nor one of the caller's private
            // groups.
            return null;
        }

        /// <summary>
        /// Builds the whole tree from four flat, unsecured bulk queries and links it up in memory,
        /// instead of one query per group.
        /// </summary>
        private static VideoOS.Common.SharedComponent.ViewHandlingInterfaces.IViewGroup GetViewGroupHierarchy(IGeminiRequestContext requestContext, ServerGroup serverGroup)
        {
            ViewItem[] viewItemsById = View.QueryViewItemHeriarchyByServerGroupIdNoSecurity(requestContext, serverGroup.Id);
            View[] views = View.QueryViewHeriarchyByServerGroupIdNoSecurity(requestContext, serverGroup.Id);
            CustomProperty[] customProperties = CustomProperty.GetCustomPropertiesByServerGroupHierarchyNoSecurity(requestContext, serverGroup.Id);
            ServerGroup[] serverGroups = ServerGroup.QueryServerGroupHeriarchyByIdNoSecurity(requestContext, serverGroup.Id);

            // Order matters: views need their items, and groups need both views and properties,
            // before the tree is linked.
            Dictionary<string, ServerIViewLightCollection> allViews = PopulateAllViews(views, viewItemsById);
            Dictionary<string, ServerICustomPropertyLightCollection> allCustomProperties = PopulateCustomProperties(customProperties);
            Dictionary<string, ServerIViewGroupLightCollection> allGroups = PopulateViewGroups(serverGroups, allViews, allCustomProperties);

            ServerIViewGroupLight topGroup = CreateTopGroup(serverGroup, allViews, allGroups, allCustomProperties);
            // Child links are added last, after every group object in the hierarchy exists in
            // allGroups.
            PopulateChildGroups(allGroups, topGroup);

            return topGroup;
        }

        /// <summary>
        /// A Dictionary over the ParentId and a IViewLightCollection. All views from the list is added to the correct IViewLightCollection.
        /// </summary>
        /// <param name="views">All views from the configuration.</param>
        /// <param name="viewItems">All viewitems for the above views.</param>
        /// <returns>A Dictionary over the ParentId and a IViewLightCollection.</returns>
        private static Dictionary<string, ServerIViewLightCollection> PopulateAllViews(View[] views, ViewItem[] viewItems)
        {
            Dictionary<string, ServerIViewLightCollection> allViews = new Dictionary<string, ServerIViewLightCollection>();

            // Populate all viewitems in a dictionary over viewid.
            Dictionary<string, ServerIViewItemLightCollection> allViewItems = new Dictionary<string, ServerIViewItemLightCollection>();
            foreach (ViewItem viewItem in viewItems)
            {
                ServerIViewItemLightCollection viewItemCollection;
                // Items are grouped by view id; a view with no items gets an empty collection
                // later, never null.
                if (!allViewItems.TryGetValue(viewItem.ViewId, out viewItemCollection))
                {
                    viewItemCollection = new ServerIViewItemLightCollection();
                    allViewItems.Add(viewItem.ViewId, viewItemCollection);
                }
                viewItemCollection.Add(new ServerIViewItemLight
                {
                    Id = new Guid(viewItem.Id),
                    DefinitionXml = viewItem.DefinitionXml,
                    Position = viewItem.Position,
                });
            }

            // For each views, take a dictionary of all viewitems from the Id and put in, and the put the view in the dictionary over test ParentId.
            foreach (View view in views)
            {
                // Find the dictionary where all views for the given ParentId is stored.
                ServerIViewLightCollection viewCollection;
                // Views are keyed by their group id string exactly as stored; lookups must use the
                // same casing.
                if (!allViews.TryGetValue(view.ViewGroupId, out viewCollection))
                {
                    viewCollection = new ServerIViewLightCollection();
                    allViews.Add(view.ViewGroupId, viewCollection);
                }

                // Find all viewitems for this view.
                ServerIViewItemLightCollection viewItemCollection;
                if (!allViewItems.TryGetValue(view.Id, out viewItemCollection))
                {
                    viewItemCollection = new ServerIViewItemLightCollection();
                }

                // Put the view and its viewitems in the group.
                viewCollection.Add(new ServerIViewLight
                {
                    Id = new Guid(view.Id),
                    DefinitionXml = view.DefinitionXml,
                    Name = view.Name,
                    ViewItems = viewItemCollection
                });
            }

            return allViews;
        }

        /// <summary>
        /// A dictionary from the ObjectId to a ServerICustomPropertyLightCollection that contains the customproperty for the given objectid.
        /// </summary>
        /// <param name="customProperties">All custom properties.</param>
        /// <returns>A dictionary from the ObjectId to a ServerICustomPropertyLightCollection.</returns>
        private static Dictionary<string, ServerICustomPropertyLightCollection> PopulateCustomProperties(CustomProperty[] customProperties)
        {
            Dictionary<string, ServerICustomPropertyLightCollection> allCustomProperties = new Dictionary<string, ServerICustomPropertyLightCollection>();

            foreach (CustomProperty customProperty in customProperties)
            {
                ServerICustomPropertyLightCollection customPropertyCollection;
                // Properties are grouped by owning object id, so one dictionary serves both groups
                // and other objects.
                if (!allCustomProperties.TryGetValue(customProperty.ObjectId, out customPropertyCollection))
                {
                    customPropertyCollection = new ServerICustomPropertyLightCollection();
                    allCustomProperties.Add(customProperty.ObjectId, customPropertyCollection);
                }
                customPropertyCollection.Add(new ServerICustomPropertyLight
                {
                    Key = customProperty.Name,
                    Value = customProperty.Value
                });
            }

            return allCustomProperties;
        }

        /// <summary>
        /// To all group and the correct parent is populated with views and customproperties. A dictionary from the ParentId to all the groups for the given ParentId is created and filled.
        /// </summary>
        /// <param name="groups">All ViewGroups.</param>
        /// <param name="allViews">A dictionary from ParentId to a ViewCollection with all views for the given ParentId.</param>
        /// <param name="allCustomProperties">A dictionary from ObjectId to a CustomPropertyCollection with all customproperties for the given ObjectId.</param>
        /// <returns>A dictionary from ParentId to to a ServerIviewGroupLighthCollection with all groups for the given ParentId.</returns>
        private static Dictionary<string, ServerIViewGroupLightCollection> PopulateViewGroups(ServerGroup[] groups, Dictionary<string, ServerIViewLightCollection> allViews, Dictionary<string, ServerICustomPropertyLightCollection> allCustomProperties)
        {
            Dictionary<string, ServerIViewGroupLightCollection> allGroups = new Dictionary<string, ServerIViewGroupLightCollection>();

            foreach (ServerGroup group in groups)
            {
                // Find the group collections for the given parentId
                ServerIViewGroupLightCollection groupCollection;
                // Groups are keyed by parent id, so looking up a group's own id yields its direct
                // children.
                if (!allGroups.TryGetValue(group.ParentId, out groupCollection))
                {
                    groupCollection = new ServerIViewGroupLightCollection();
                    allGroups.Add(group.ParentId, groupCollection);
                }

                // Find all the views for the given group.
                ServerIViewLightCollection viewCollection;
                if (!allViews.TryGetValue(group.Id, out viewCollection))
                {
                    viewCollection = new ServerIViewLightCollection();
                }

                // Find all customproperties for the given group.
                ServerICustomPropertyLightCollection customPropertyCollection;
                if (!allCustomProperties.TryGetValue(group.Id, out customPropertyCollection))
                {
                    customPropertyCollection = new ServerICustomPropertyLightCollection();
                }

                // Put the view in the viewgroup.
                groupCollection.Add(new ServerIViewGroupLight
                {
                    Id = new Guid(group.Id),
                    Name = group.Name,
                    Views = viewCollection,
                    CustomProperties = customPropertyCollection,
                });
            }

            return allGroups;
        }

        /// <summary>
        /// Create a top group from the given serverGroup. Fills is all views and customproperties that has the given serverGroup as their parent.
        /// </summary>
        /// <param name="serverGroup">Get all views and customproperties from this group.</param>
        /// <param name="allViews">A dictionary containing a ViewCollection for all ParentId.</param>
        /// <param name="allGroups">A dictionary containing a ViewGroupCollection for all ParentId.</param>
        /// <param name="allCustomProperties">A dictionary containing a CustomPropertiesCollection for all ObjectIds.</param>
        /// <returns>A top ViewGroupLight with all views and all customproperties from the above collections.</returns>
        private static ServerIViewGroupLight CreateTopGroup(ServerGroup serverGroup, Dictionary<string, ServerIViewLightCollection> allViews, Dictionary<string, ServerIViewGroupLightCollection> allGroups, Dictionary<string, ServerICustomPropertyLightCollection> allCustomProperties)
        {
            ServerIViewLightCollection viewCollection;
            if (!allViews.TryGetValue(serverGroup.Id, out viewCollection))
            {
                viewCollection = new ServerIViewLightCollection();
            }

            ServerIViewGroupLightCollection groupCollection;
            // The top group's children are set here, but PopulateChildGroups replaces them with
            // the upper-cased lookup result.
            if (!allGroups.TryGetValue(serverGroup.Id.ToString(), out groupCollection))
            {
                groupCollection = new ServerIViewGroupLightCollection();
            }

            ServerICustomPropertyLightCollection customPropertyCollection;
            if (!allCustomProperties.TryGetValue(serverGroup.Id, out customPropertyCollection))
            {
                customPropertyCollection = new ServerICustomPropertyLightCollection();
            }

            // Create the topgroup from the given viewgroup, and fill out the views and customproperties.
            return new ServerIViewGroupLight
            {
                Id = new Guid(serverGroup.Id),
                Name = serverGroup.Name,
                Views = viewCollection,
                ViewGroups = groupCollection,
                CustomProperties = customPropertyCollection
            };
        }

        /// <summary>
        /// Fills out the viewGroups collection on the topGroup with the correct groups.
        /// </summary>
        /// <param name="allGroups">A dictionary from ObjectId a ViewGroupCollection with the ViewGroups under the given ObjectId.</param>
        /// <param name="topGroup">The ViewGroup that needs to be populated with the viewGroups.</param>
        private static void PopulateChildGroups(Dictionary<string, ServerIViewGroupLightCollection> allGroups, ServerIViewGroupLight topGroup)
        {
            ServerIViewGroupLightCollection childGroupCollection;
            // Upper-case invariant form is used because Guid.ToString gives lower case, while
            // stored parent ids are expected in upper case; a casing mismatch yields no children.
            if (!allGroups.TryGetValue(topGroup.Id.ToString().ToUpper(CultureInfo.InvariantCulture), out childGroupCollection))
            {
                childGroupCollection = new ServerIViewGroupLightCollection();
            }

            // Make sure to populate all childgroups.
            foreach (VideoOS.Common.SharedComponent.ViewHandlingInterfaces.IViewGroup childGroup in childGroupCollection)
            {
                // Recursion depth equals tree depth; a cycle in parent ids would never end.
                PopulateChildGroups(allGroups, childGroup as ServerIViewGroupLight);
            }

            // Add the childgroups to the topGroup.
            topGroup.ViewGroups = childGroupCollection;
        }

        /// <summary>
        /// Set view group data on the ServerCommandService if write demands are fulfilled
        /// This method replaces the whole contents of the view group with what is provided by parameter viewGroupData
        /// </summary>
        /// <param name="viewGroupId">ViewGroup id to set view group data for</param>
        /// <param name="viewGroupData">New data for view group</param>
        /// <returns>SetViewGroupDataResult appropriate result status of call</returns>
        public static SetViewGroupDataResultType SetViewGroupData(IGeminiRequestContext requestContext, Guid viewGroupId, VideoOS.WebService.Common.ServerCommandService.ViewGroupData viewGroupData)
        {
            try
            {
                if (viewGroupData == null)
                {
                    throw new ArgumentNullException("viewGroupData");
                }

                // A null ViewGroupDataXml or malformed XML throws and is reported as Unknown by
                // the catch below.
                VideoOS.Common.SharedComponent.ViewGroupData newServerViewGroupData = VideoOS.Common.SharedComponent.ViewGroupData.CreateFromXML(viewGroupData.ViewGroupDataXml.OuterXml);
                VideoOS.Common.SharedComponent.ViewHandling.SetViewGroupDataResultType setViewGroupDataResultType;
                // Writes go through the lazy collections below, rooted at the Smart Client root,
                // so they apply normal security unless flagged otherwise.
                VideoOS.Common.SharedComponent.ViewHandlingInterfaces.IViewGroups serverViewGroups = new ServerIViewGroupCollection(requestContext, _smartClientRootGroupId);
                setViewGroupDataResultType = VideoOS.Common.SharedComponent.ViewHandling.SetViewGroupData(viewGroupId, newServerViewGroupData, serverViewGroups);
                SetViewGroupDataResultType retVal;
                // Maps the shared component's result onto the service's own enum; any value not
                // listed becomes UnspecifiedError.
                switch (setViewGroupDataResultType)
                {
                    case VideoOS.Common.SharedComponent.ViewHandling.SetViewGroupDataResultType.VersionNotSupported:
                        retVal = SetViewGroupDataResultType.VersionNotSupported;
                        break;
                    case VideoOS.Common.SharedComponent.ViewHandling.SetViewGroupDataResultType.Success:
                        retVal = SetViewGroupDataResultType.Success;
                        break;
                    case VideoOS.Common.SharedComponent.ViewHandling.SetViewGroupDataResultType.UnspecifiedError:
                        retVal = SetViewGroupDataResultType.UnspecifiedError;
                        break;
                    default:
                        retVal = SetViewGroupDataResultType.UnspecifiedError;
                        break;
                }

                return retVal;
            }
            catch
            {
                return SetViewGroupDataResultType.UnspecifiedError;
            }
        }
        #endregion ViewHandling interface

        /// <summary>
        /// Checks whether the user may read and operate on the root view group of the given object.
        /// </summary>
        private static void IsPermitted(IGeminiRequestContext requestContext, string userSid, string objectId, out bool readAllowed, out bool writeAllowed)
        {
            // Two separate permission calls each resolve the root view group; both use the same
            // object id.
            readAllowed = requestContext.GetService<SecurityManagerService>().HasPermission(requestContext,
                VideoOS.Management.Common.SecurityNamespaceIdentifier.ViewGroup,
                userSid,
                "GENERIC_READ",
                ServerGroup.GetRootViewGroupId(requestContext, objectId));
            writeAllowed = requestContext.GetService<SecurityManagerService>().HasPermission(requestContext,
                VideoOS.Management.Common.SecurityNamespaceIdentifier.ViewGroup,
                userSid,
                "OPERATE",
                ServerGroup.GetRootViewGroupId(requestContext, objectId));
        }
    }
}
