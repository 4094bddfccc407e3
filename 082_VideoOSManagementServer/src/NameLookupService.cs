namespace VideoOS.Management.Server
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using VideoOS.Management.Common;
    using VideoOS.Platform;

    /// <summary>
    /// This class is used by the Management Server to convert object IDs to object names
    /// when trace logging.  The Management Server will call the <see cref="G:GetObjectName"/>
    /// method of any registered <see cref="T:INameLookupService"/>.
    /// </summary>
    internal class NameLookupService : IGeminiServerService, INameLookupService
    {
        /// <summary>
        /// DRARIVEL plugin and kind ids used to recognise DRARIVEL namespaces. It stays null until first
        /// built, and after that it is only ever replaced as a whole set.
        /// </summary>
        private static HashSet<Guid> DrarivelNamespaces;

        /// <summary>
        /// Get the object name of the provided object
        /// </summary>
        /// <param name="requestContext">The RequestContext of the caller</param>
        /// <param name="securityNamespaceId">The non localized name of the object security namespace</param>
        /// <param name="objectId">The identity of the object</param>
        /// <returns>The non localized name of the object</returns>
        public string GetObjectName(IGeminiRequestContext requestContext, string securityNamespaceId, string objectId)
        {
            // A security namespace id that is not a GUID gives an empty name, not the object id.
            Guid namespaceId;
            if (!Guid.TryParse(securityNamespaceId, out namespaceId))
            {
                return string.Empty;
            }

            // "/" stands for the namespace as a whole rather than one object, so it has no object
            // name.
            if (objectId == "/")
            {
                return string.Empty;
            }

            string nameString;

            // Each TryGet method claims the id as soon as the namespace matches, even when the
            // object is not found. A null name then falls back to the object id.
            if (TryGetViewGroupName(requestContext, namespaceId, objectId, out nameString))
            {
                nameString = nameString ?? objectId;
                return nameString;
            }

            if (TryGetSmartWallName(requestContext, namespaceId, objectId, out nameString))
            {
                nameString = nameString ?? objectId;
                return nameString;
            }

            if (TryGetUserDefinedEventName(requestContext, namespaceId, objectId, out nameString))
            {
                nameString = nameString ?? objectId;
                return nameString;
            }

            if (TryGetSiteName(requestContext, namespaceId, objectId, out nameString))
            {
                nameString = nameString ?? objectId;
                return nameString;
            }

            if (TryGetMatrixName(requestContext, namespaceId, objectId, out nameString))
            {
                nameString = nameString ?? objectId;
                return nameString;
            }

            if (TryGetDeviceName(requestContext, namespaceId, objectId, out nameString))
            {
                nameString = nameString ?? objectId;
                return nameString;
            }

            if (TryGetHardwareName(requestContext, namespaceId, objectId, out nameString))
            {
                nameString = nameString ?? objectId;
                return nameString;
            }

            if (TryGetRecordingServerName(requestContext, namespaceId, objectId, out nameString))
            {
                nameString = nameString ?? objectId;
                return nameString;
            }

            // The set is built here as well as in StartService, so lookups still work if this runs
            // before the service is started. TryGetDrarivelPluginName needs the set to be non-null.
            if (DrarivelNamespaces == null)
            {
                InitializeDrarivelNamespaces(requestContext);
            }

            // The DRARIVEL lookup runs last because its namespaces come from the database rather than
            // fixed identifiers.
            if (TryGetDrarivelPluginName(requestContext, namespaceId, objectId, out nameString))
            {
                nameString = nameString ?? objectId;
                return nameString;
            }

            // Namespaces that no lookup claims are logged with the raw object id.
            return objectId;   
        }

        /// <summary>
        /// Get the name of the role.
        /// </summary>
        /// <param name="requestContext">The request context to use when getting the role.</param>
        /// <param name="roleId">The roleId of the role.</param>
        /// <returns>The name of the role</returns>
        public string GetRoleName(IGeminiRequestContext requestContext, Guid roleId)
        {
            // Stays null when no role has this id.
            string roleName = null;

            using (IRoleComponent RoleComponent = requestContext.CreateRoleComponent())
            {
                Role role = RoleComponent.QueryRoleById(roleId.ToString());
                roleName = role?.Name;
            }

            return roleName;
        }

        /// <summary>
        /// Qualifies only when the namespace is a known DRARIVEL id and the object id parses as a GUID.
        /// It tries the item, then the kind, then the plugin list. Unlike the other lookups, it
        /// returns false when nothing matches, so the caller falls back to the object id.
        /// </summary>
        private static bool TryGetDrarivelPluginName(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, out string objectName)
        {
            if (DrarivelNamespaces.Contains(namespaceId) && Guid.TryParse(objectId, out var id))
            {
                VideoOS.Platform.Item item = DRARIVELItem.GetItem(requestContext, id);
                if (item != null)
                {
                    objectName = item.Name;
                    return true;
                }

                DRARIVELKind kind = DRARIVELKind.GetKind(requestContext, id);
                if (kind != null)
                {
                    objectName = kind.Name;
                    return true;
                }

                var plugins = DRARIVELKind.GetPlugins(requestContext);
                // The plugin list maps ids to names, and the pair's Value is used as the name.
                var pluginKind = plugins?.FirstOrDefault(p => p.Key.Equals(id));
                if (pluginKind.HasValue)
                {
                    objectName = pluginKind.HasValue ? pluginKind.Value.Value : null;
                    return true;
                }
            }

            objectName = null;
            return false;
        }

        private static bool TryGetSmartWallName(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, out string objectName)
        {
            if (namespaceId == SecurityNamespaceIdentifier.SmartWall)
            {
                VideoWall videoWall = null;
                using (IVideoWallComponent videoWallComponent = requestContext.CreateVideoWallComponent())
                {
                    videoWall = videoWallComponent.QueryVideoWall(objectId);
                }

                objectName = videoWall?.Name;
                return true;
            }

            objectName = null;
            return false;
        }

        private static bool TryGetUserDefinedEventName(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, out string objectName)
        {
            if (namespaceId == SecurityNamespaceIdentifier.UserDefinedEvent)
            {
                UserDefinedEvent udEvent = null;
                using (IUserDefinedEventComponent userDefinedEventComponent = requestContext.CreateUserDefinedEventComponent())
                {
                    udEvent = userDefinedEventComponent.QueryUserDefinedEvent(objectId);
                }

                objectName = udEvent?.Name;
                return true;
            }

            objectName = null;
            return false;
        }

        private static bool TryGetSiteName(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, out string objectName)
        {
            if (namespaceId == SecurityNamespaceIdentifier.Site)
            {
                Site site = null;
                using (ISiteComponent siteComponent = requestContext.CreateSiteComponent())
                {
                    site = siteComponent.QuerySite(objectId);
                }

                objectName = site?.Name;
                return true;
            }

            objectName = null;
            return false;
        }

        private static bool TryGetMatrixName(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, out string objectName)
        {
            if (namespaceId == SecurityNamespaceIdentifier.Matrix)
            {
                MatrixViewData matrixView = null;
                using (IMatrixViewDataComponent matrixViewComponent = requestContext.CreateMatrixViewDataComponent())
                {
                    // Matrix view ids are compared case-insensitively, so a differently cased id
                    // still finds its view.
                    matrixView = matrixViewComponent.QueryMatrixViews()?.FirstOrDefault(m => m.Id.Equals(objectId, StringComparison.OrdinalIgnoreCase));
                }

                objectName = matrixView?.Name;
                return true;
            }

            objectName = null;
            return false;
        }

        private static bool TryGetViewGroupName(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, out string objectName)
        {
            if (namespaceId == SecurityNamespaceIdentifier.ViewGroup)
            {
                ServerGroup serverGroup = null;
                using (IServerGroupComponent serverGroupComponent = requestContext.CreateServerGroupComponent())
                {
                    serverGroup = serverGroupComponent.QueryServerGroupById(objectId);
                }

                // A server group in this namespace that is not a view group still claims the id,
                // but it has no name.
                if (serverGroup != null && serverGroup.StructureType == ServerGroup.EnumStructureType.ViewGroup)
                {
                    objectName = serverGroup.Name;
                }
                else
                {
                    objectName = null;
                }

                return true;
            }

            objectName = null;
            return false;
        }

        private static bool TryGetDeviceName(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, out string objectName)
        {
            // All six device namespaces share one device lookup by id.
            if (namespaceId == SecurityNamespaceIdentifier.Camera ||
                namespaceId == SecurityNamespaceIdentifier.Microphone ||
                namespaceId == SecurityNamespaceIdentifier.Speaker ||
                namespaceId == SecurityNamespaceIdentifier.Metadata ||
                namespaceId == SecurityNamespaceIdentifier.Input ||
                namespaceId == SecurityNamespaceIdentifier.Output)
            {
                Device device = null;
                using (IDeviceComponent deviceComponent = requestContext.CreateDeviceComponent())
                {
                    device = deviceComponent.QueryDeviceById(objectId);
                }

                objectName = device?.Name;
                return true;
            }

            objectName = null;
            return false;
        }

        private static bool TryGetHardwareName(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, out string objectName)
        {
            if (namespaceId == SecurityNamespaceIdentifier.Hardware)
            {
                Hardware hardware = null;
                using (IHardwareComponent siteComponent = requestContext.CreateHardwareComponent())
                {
                    hardware = siteComponent.QueryHardwareById(objectId);
                }

                objectName = hardware?.Name;
                return true;
            }

            objectName = null;
            return false;
        }
        
        private static bool TryGetRecordingServerName(IGeminiRequestContext requestContext, Guid namespaceId, string objectId, out string objectName)
        {
            if (namespaceId == SecurityNamespaceIdentifier.RecordingServer)
            {
                RecordingServer recordingServer = null;
                using (IRecordingServerComponent serverComponent = requestContext.CreateRecordingServerComponent())
                {
                    recordingServer = serverComponent.QueryRecordingServer(objectId);
                }

                objectName = recordingServer?.Name;
                return true;
            }

            objectName = null;
            return false;
        }
        
        /// <summary>
        /// Start the service to initialize the object name cache.
        /// </summary>
        /// <param name="systemRequestContext">The request context.</param>
        public void StartService(IGeminiRequestContext systemRequestContext)
        {
            if (DrarivelNamespaces == null)
            {
                InitializeDrarivelNamespaces(systemRequestContext);
            }
        }

        /// <summary>
        /// Stop the service.
        /// </summary>
        /// <param name="systemRequestContext">The request context.</param>
        public void StopService(IGeminiRequestContext systemRequestContext)
        {
        }

        /// <summary>
        /// Both plugin ids and kind ids are added, so either one used as a namespace is recognised.
        /// The field is assigned only after the set is complete, so readers never see a partly
        /// filled set.
        /// </summary>
        public void InitializeDrarivelNamespaces(IGeminiRequestContext requestContext)
        {
            List<DRARIVELKind> allDRARIVELKinds = DRARIVELKind.GetKinds(requestContext);

            var hashset = new HashSet<Guid>();
            foreach (var kind in allDRARIVELKinds)
            {
                hashset.Add(kind.PluginId);
                hashset.Add(kind.Id);
            }
            DrarivelNamespaces = hashset;
        }
    }
}
