/*
 * Wraps a WCF viewer client service that manages video walls, video wall presets, monitors,
 * monitor presets, view layouts, views and view items, translating between the service's typed
 * info objects and generic VMOWebserviceObject property bags. Nearly every operation follows one
 * path: map any incoming VMOWebserviceObject to a request info object, attach custom properties,
 * invoke the service through CallWithRetry, pass failures to ThrowConvertedExceptionIfNeeded
 * before rethrowing, then map the reply back with an entity type name and a relation collection.
 * All calls share the ServiceClient that Initialize creates. Relations on results come from the
 * ids the caller passes in, not from the service reply, so callers must supply the parent context
 * themselves.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using VideoOS.Management.VmoClient.Properties;
using VideoOS.Management.Client.Proxy;

namespace VideoOS.Management.VmoClient.Proxy
{
    /// <summary>
    /// Typed proxy over ViewerClientServiceClient; the base class receives the connection and holds
    /// ServiceClient and IsInitialized, while this class supplies the service identity, builds the
    /// client and maps data in both directions.
    /// </summary>
    internal sealed class ViewerClientProxy : ProxyClientServiceBase<ViewerClientServiceClient>
    {
        /// <summary>
        /// Expression-bodied, so ResolveServiceName runs again on every read of the property;
        /// nothing is cached here.
        /// </summary>
        public override string ServiceName => ResolveServiceName("ViewerClientService");
        /// <summary>
        /// A URN rather than a network location; a new Uri instance is created on each read.
        /// </summary>
        public override Uri ServiceAddress => new Uri("urn:videoos:management:server:viewerclientservice");
        /// <summary>
        /// The null-conditional yields null until Initialize has created a client, so callers of
        /// this property must handle null before the first Initialize.
        /// </summary>
        public override ICommunicationObject CommunicationObject => ServiceClient?.ChannelFactory;

        /// <summary>
        /// Only forwards the connection to the base; no service client exists until Initialize is
        /// called.
        /// </summary>
        internal ViewerClientProxy(ServerConnection serverConnection) : base(serverConnection) { }

        /// <summary>
        /// Safe to call repeatedly: any existing client is shut down first, then a fresh one is
        /// built, configured and marked ready, in that order.
        /// </summary>
        public override void Initialize()
        {
            // Closing the previous client before replacing the reference keeps the old channel
            // from being left open once the field points at the new client.
            if (ServiceClient != null)
            {
                try
                {
                    ServiceClient.Close();
                }
                catch (OutOfMemoryException)
                {
                    // Out-of-memory is rethrown as is rather than being treated as an ordinary
                    // close failure that Abort could absorb.
                    throw;
                }
                catch
                {
                    // Any other Close failure falls back to Abort, which tears the client down
                    // immediately without the graceful shutdown that Close attempts, so Initialize
                    // still goes on to build the new client.
                    ServiceClient.Abort();
                }
            }
            // Binding and endpoint address come from the base class; the client must exist before
            // its endpoint and credentials can be configured on the next two lines.
            ServiceClient = new ViewerClientServiceClient(GetBinding(), GetEndpointAddress());
            ConfigureEndpoint(ServiceClient.Endpoint);
            ConfigureCredentials(ServiceClient.ClientCredentials);
            // Set only after construction and both configuration steps succeed; if any of them
            // throws, the flag is left unchanged.
            IsInitialized = true;
        }

        // VideoWall
        internal VMOWebserviceObject[] QueryVideoWalls()
        {
            VideoWallInfo[] videoWallInfo;

            try
            {
                // CallWithRetry is handed a delegate rather than a result, so it controls when and
                // how often the service call runs; the lambda's return value becomes the reply.
                videoWallInfo = CallWithRetry(() => ServiceClient.QueryVideoWalls());
            }
            catch (Exception ex)
            {
                // Every catch block in this class uses this pair: the exception is offered to
                // ThrowConvertedExceptionIfNeeded, and if that returns instead of throwing, the
                // bare throw rethrows the original exception with its stack trace intact.
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            // Mapping happens outside the try, so an exception raised while converting the reply
            // is not passed through ThrowConvertedExceptionIfNeeded.
            return ConvertToVMOWebserviceObjects(videoWallInfo);
        }

        internal VMOWebserviceObject QueryVideoWallById(string videoWallId)
        {
            VideoWallInfo videoWallInfo;

            try
            {
                // The id is captured by the lambda, so each attempt made by CallWithRetry sends
                // the same value.
                videoWallInfo = CallWithRetry(() => ServiceClient.QueryVideoWallById(videoWallId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            // Video walls are top-level, so the mapped object carries an empty relation
            // collection.
            return ConvertToVMOWebserviceObject(videoWallInfo);
        }

        internal VMOWebserviceObject QueryVideoWallByName(string videoWallName)
        {
            VideoWallInfo videoWallInfo;

            try
            {
                // Lookup is by display name rather than id; the single reply is mapped exactly
                // like the by-id result.
                videoWallInfo = CallWithRetry(() => ServiceClient.QueryVideoWallByName(videoWallName));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(videoWallInfo);
        }

        internal VMOWebserviceObject CreateVideoWall(VMOWebserviceObject videoWallInfo, CustomPropertyCollection customProperties)
        {
            VideoWallInfo videoWallInfoRequest;
            VideoWallInfo response = null;

            try
            {
                // The request's Id comes from the object-level Id, while the "Id" property, if
                // present, becomes VideoWallOptions.UserDefinedId; creation sends only name,
                // description and options, so the object-level Id is not transmitted.
                videoWallInfoRequest = ConvertToVideoWallInfo(videoWallInfo);
                // The custom properties are keyed by the "Id" property value and built from the
                // collection's DirtyCustomPropertyArray result, and they replace whatever
                // CustomProperties the options carried before the call.
                videoWallInfoRequest.VideoWallOptions.CustomProperties = ManagementServerProxy.ConvertToCustomPropertyInfos(videoWallInfo.Properties.GetPropertyValue<string>("Id"), customProperties.DirtyCustomPropertyArray());
                response = CallWithRetry(() =>
                        ServiceClient.CreateVideoWall(
                            videoWallInfoRequest.Name,
                            videoWallInfoRequest.Description,
                            videoWallInfoRequest.VideoWallOptions));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            // The object returned is built from the service reply, so server-assigned values such
            // as CreatedDate replace whatever the caller passed in.
            return ConvertToVMOWebserviceObject(response);
        }

        internal VMOWebserviceObject UpdateVideoWall(VMOWebserviceObject videoWallInfo, CustomPropertyCollection customProperties)
        {
            VideoWallInfo videoWallInfoRequest;
            VideoWallInfo info = null;

            try
            {
                // Unlike creation, update sends the object-level Id as the target, alongside the
                // UserDefinedId that was taken from the "Id" property.
                videoWallInfoRequest = ConvertToVideoWallInfo(videoWallInfo);
                videoWallInfoRequest.VideoWallOptions.CustomProperties = ManagementServerProxy.ConvertToCustomPropertyInfos(videoWallInfo.Properties.GetPropertyValue<string>("Id"), customProperties.DirtyCustomPropertyArray());
                info = CallWithRetry(() =>
                        ServiceClient.UpdateVideoWall(
                            videoWallInfoRequest.Id,
                            videoWallInfoRequest.Name,
                            videoWallInfoRequest.Description,
                            videoWallInfoRequest.VideoWallOptions));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(info);
        }

        internal void DeleteVideoWall(string videoWallId)
        {
            try
            {
                // The reply, if any, is discarded; failures follow the same conversion path as the
                // queries.
                CallWithRetry(() => ServiceClient.DeleteVideoWall(videoWallId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }
        }

        // VideoWallPreset
        internal VMOWebserviceObject[] QueryVideoWallPresets(string videoWallId)
        {
            VideoWallPresetInfo[] videoWallPresetInfo;

            try
            {
                // The reply carries no parent id, so the caller's videoWallId is stamped on every
                // mapped preset as both the VideoWallId property and a VideoWall relation.
                videoWallPresetInfo = CallWithRetry(() => ServiceClient.QueryVideoWallPresets(videoWallId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObjects(videoWallPresetInfo, videoWallId);
        }

        internal VMOWebserviceObject QueryVideoWallPresetById(string videoWallId, string videoWallPresetId)
        {
            VideoWallPresetInfo videoWallPresetInfo;

            try
            {
                // Only the preset id is sent to the service; videoWallId is used purely to label
                // the mapped result and is never checked against the preset's actual wall.
                videoWallPresetInfo = CallWithRetry(() => ServiceClient.QueryVideoWallPresetById(videoWallPresetId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(videoWallPresetInfo, videoWallId);
        }

        internal VMOWebserviceObject CreateVideoWallPreset(string videoWallId, VMOWebserviceObject videoWallPresetInfo, CustomPropertyCollection customProperties)
        {
            VideoWallPresetInfo videoWallPresetInfoRequest;
            VideoWallPresetInfo response = null;

            try
            {
                // The "Id" property becomes VideoWallPresetOptions.UserDefinedId, and the
                // object-level Id becomes the request Id.
                videoWallPresetInfoRequest = ConvertToVideoWallPresetInfo(videoWallPresetInfo);
                videoWallPresetInfoRequest.VideoWallPresetOptions.CustomProperties = ManagementServerProxy.ConvertToCustomPropertyInfos(videoWallPresetInfo.Properties.GetPropertyValue<string>("Id"), customProperties.DirtyCustomPropertyArray());
                // The wall is identified by the separate videoWallId argument, not by anything
                // inside the preset object.
                response = CallWithRetry(() =>
                        ServiceClient.CreateVideoWallPreset(
                            videoWallId,
                            videoWallPresetInfoRequest.Name,
                            videoWallPresetInfoRequest.Description,
                            videoWallPresetInfoRequest.VideoWallPresetOptions));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(response, videoWallId);
        }

        internal VMOWebserviceObject UpdateVideoWallPreset(string videoWallId, VMOWebserviceObject videoWallPresetInfo, CustomPropertyCollection customProperties)
        {
            VideoWallPresetInfo videoWallPresetInfoRequest;
            VideoWallPresetInfo info = null;

            try
            {
                videoWallPresetInfoRequest = ConvertToVideoWallPresetInfo(videoWallPresetInfo);
                videoWallPresetInfoRequest.VideoWallPresetOptions.CustomProperties = ManagementServerProxy.ConvertToCustomPropertyInfos(videoWallPresetInfo.Properties.GetPropertyValue<string>("Id"), customProperties.DirtyCustomPropertyArray());
                // Update identifies the preset by its request Id only; videoWallId is not sent and
                // is used only to label the mapped reply.
                info = CallWithRetry(() =>
                        ServiceClient.UpdateVideoWallPreset(
                            videoWallPresetInfoRequest.Id,
                            videoWallPresetInfoRequest.Name,
                            videoWallPresetInfoRequest.Description,
                            videoWallPresetInfoRequest.VideoWallPresetOptions));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(info, videoWallId);
        }

        internal void DeleteVideoWallPreset(string videoWallPresetId)
        {
            try
            {
                // Needs only the preset id; the owning wall is not consulted.
                CallWithRetry(() => ServiceClient.DeleteVideoWallPreset(videoWallPresetId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }
        }

        internal void ActivateVideoWallPreset(string videoWallPresetId)
        {
            try
            {
                // Activation is addressed by preset id alone, and any reply from the service is
                // ignored.
                CallWithRetry(() => ServiceClient.ActivateVideoWallPreset(videoWallPresetId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }
        }

        // Monitor
        internal VMOWebserviceObject[] QueryMonitors(string videoWallId)
        {
            MonitorInfo[] monitorInfo;

            try
            {
                // All monitors returned get the caller's videoWallId as a property but, because
                // null relations are passed on, an empty relation collection.
                monitorInfo = CallWithRetry(() => ServiceClient.QueryMonitors(videoWallId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObjects(monitorInfo, videoWallId);
        }

        internal VMOWebserviceObject QueryMonitorById(string videoWallId, string monitorId)
        {
            MonitorInfo monitorInfo;

            try
            {
                // Only monitorId goes to the service; videoWallId just labels the result, and null
                // relations yield an empty relation collection.
                monitorInfo = CallWithRetry(() => ServiceClient.QueryMonitorById(monitorId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(monitorInfo, videoWallId, null);
        }

        internal VMOWebserviceObject CreateMonitor(string videoWallId, VMOWebserviceObject monitorInfo, CustomPropertyCollection customProperties)
        {
            MonitorInfo monitorInfoRequest;
            MonitorInfo response = null;

            try
            {
                // ConvertToMonitorInfo always assigns a location object, so
                // MonitorOptions.Location is sent even when the source has neither LocationX nor
                // LocationY.
                monitorInfoRequest = ConvertToMonitorInfo(monitorInfo);
                monitorInfoRequest.MonitorOptions.CustomProperties = ManagementServerProxy.ConvertToCustomPropertyInfos(monitorInfo.Properties.GetPropertyValue<string>("Id"), customProperties.DirtyCustomPropertyArray());
                response = CallWithRetry(() =>
                        ServiceClient.CreateMonitor(
                            videoWallId,
                            monitorInfoRequest.Name,
                            monitorInfoRequest.Description,
                            monitorInfoRequest.MonitorOptions));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            // Creation is the only monitor operation here that attaches a VideoWall relation;
            // query, update and the apply operations return monitors without one.
            var relations = new VmoRelationCollection
            {
                new VmoRelation("VideoWall", videoWallId)
            };

            return ConvertToVMOWebserviceObject(response, videoWallId, relations);
        }

        internal VMOWebserviceObject UpdateMonitor(string videoWallId, VMOWebserviceObject monitorInfo, CustomPropertyCollection customProperties)
        {
            MonitorInfo monitorInfoRequest;
            MonitorInfo info = null;

            try
            {
                monitorInfoRequest = ConvertToMonitorInfo(monitorInfo);
                monitorInfoRequest.MonitorOptions.CustomProperties = ManagementServerProxy.ConvertToCustomPropertyInfos(monitorInfo.Properties.GetPropertyValue<string>("Id"), customProperties.DirtyCustomPropertyArray());
                // Update also sends ViewId, which creation does not; videoWallId is not sent and
                // only labels the reply.
                info = CallWithRetry(() =>
                        ServiceClient.UpdateMonitor(
                            monitorInfoRequest.Id,
                            monitorInfoRequest.Name,
                            monitorInfoRequest.Description,
                            monitorInfoRequest.ViewId,
                            monitorInfoRequest.MonitorOptions));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(info, videoWallId, null);
        }

        internal void DeleteMonitor(string monitorId)
        {
            try
            {
                // Addressed by monitor id alone; the owning wall is not needed.
                CallWithRetry(() => ServiceClient.DeleteMonitor(monitorId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }
        }

        internal VMOWebserviceObject ApplyLayout(string monitorId, string layoutId)
        {
            MonitorInfo info = null;

            try
            {
                // Returns the monitor as it stands after the layout change; with null context the
                // mapped object has a null VideoWallId property and no relations.
                info = CallWithRetry(() => ServiceClient.ApplyLayout(monitorId, layoutId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(info, null, null);
        }

        internal VMOWebserviceObject ApplyCamerasToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition)
        {
            MonitorInfo info = null;

            try
            {
                // Cameras and camera groups are placed starting at fromPosition within the
                // monitor's view; both arrays and the position go to the service unchanged.
                info = CallWithRetry(() => ServiceClient.ApplyCamerasToMonitorView(monitorId, cameras, cameraGroups, fromPosition));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(info, null, null);
        }

        internal VMOWebserviceObject ApplyCamerasAndLayoutToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId)
        {
            MonitorInfo info = null;

            try
            {
                // Combines the camera placement above with a layout change in a single service
                // call, so both are applied by one request.
                info = CallWithRetry(() => ServiceClient.ApplyCamerasAndLayoutToMonitorView(monitorId, cameras, cameraGroups, fromPosition, layoutId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(info, null, null);
        }

        internal VMOWebserviceObject ApplyViewItemXmlsToMonitorView(string monitorId, string[] viewItemXmls, int fromPosition)
        {
            MonitorInfo info = null;

            try
            {
                // Passes raw view item XML strings through untouched; this proxy neither parses
                // nor validates them.
                info = CallWithRetry(() => ServiceClient.ApplyViewItemXmlsToMonitorView(monitorId, viewItemXmls, fromPosition));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(info, null, null);
        }

        // MonitortPreset
        internal VMOWebserviceObject QueryMonitorPreset(string videoWallPresetId, string monitorId, string videoWallId)
        {
            VideoWallPresetInfo videoWallPresetInfo;
            MonitorPresetInfo monitorPresetInfo;

            try
            {
                // The two calls must run in this order: the monitor preset is located by the video
                // wall preset's Name, so the wall preset has to be fetched first.
                videoWallPresetInfo = CallWithRetry(() => ServiceClient.QueryVideoWallPresetById(videoWallPresetId));
                // videoWallPresetInfo is assigned before this lambda runs, so every retry of this
                // call reads the same name.
                monitorPresetInfo = CallWithRetry(() => ServiceClient.QueryMonitorPresetByName(monitorId, videoWallPresetInfo.Name));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            // The relations and id properties on the result are taken from the three
            // caller-supplied ids, not from the reply.
            return ConvertToVMOWebserviceObject(monitorPresetInfo, monitorId, videoWallPresetId, videoWallId);
        }

        internal VMOWebserviceObject[] QueryMonitorPresetsByMonitorId(string monitorId, string videoWallId)
        {
            MonitorPresetInfo[] monitorPresetInfo;
            VideoWallPresetInfo[] videoWallPresetInfo;

            try
            {
                // Two independent service calls: the monitor's presets and all presets of its
                // wall, the latter used only to recover each monitor preset's parent id.
                monitorPresetInfo = CallWithRetry(() => ServiceClient.QueryMonitorPresets(monitorId));
                videoWallPresetInfo = CallWithRetry(() => ServiceClient.QueryVideoWallPresets(videoWallId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            var vmoObjectArray = new List<VMOWebserviceObject>();

            // Mapping runs outside the try, so a lookup failure here is not passed through
            // ThrowConvertedExceptionIfNeeded.
            foreach (MonitorPresetInfo mp in monitorPresetInfo)
            {
                // Monitor presets are linked to wall presets by matching Name; First picks the
                // first wall preset with that name and throws InvalidOperationException when none
                // matches. For example, a monitor preset named "Night" takes the Id of the first
                // wall preset named "Night".
                var videoWallPresetId = ((VideoWallPresetInfo[])videoWallPresetInfo).First(f => f.Name == mp.Name).Id;
                var vmo = ConvertToVMOWebserviceObject(mp, monitorId, videoWallPresetId, videoWallId);
                vmoObjectArray.Add(vmo);
            }

            return vmoObjectArray.ToArray();
        }

        internal VMOWebserviceObject[] QueryMonitorPresetsByVideoWallPresetId(string videoWallPresetId, string videoWallId)
        {
            VideoWallPresetInfo videoWallPreset;

            var vmoObjectArray = new List<VMOWebserviceObject>();

            try
            {
                // Makes one call per monitor on top of two fixed calls: a wall with three monitors
                // costs five service calls in total.
                videoWallPreset = CallWithRetry(() => ServiceClient.QueryVideoWallPresetById(videoWallPresetId));
                var monitorIdList = CallWithRetry(() => ServiceClient.QueryMonitors(videoWallId));
                foreach (var monitorInfo in monitorIdList)
                {
                    // The foreach variable is scoped per iteration, so a retried call inside this
                    // lambda still uses the monitor that belongs to that iteration.
                    var monitorPresetinfo = CallWithRetry(() => ServiceClient.QueryMonitorPresetByName(monitorInfo.Id, videoWallPreset.Name));
                    // Mapping happens inside the try here, so a conversion failure is also routed
                    // through ThrowConvertedExceptionIfNeeded, unlike most other operations in
                    // this class.
                    var vmo = ConvertToVMOWebserviceObject(monitorPresetinfo, monitorInfo.Id, videoWallPresetId, videoWallId);
                    vmoObjectArray.Add(vmo);
                }
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return vmoObjectArray.ToArray();
        }

        internal VMOWebserviceObject UpdateMonitorPreset(string videoWallId, string monitorId, string videoWallPresetId, VMOWebserviceObject monitorPresetInfo)
        {
            MonitorPresetInfo monitorPresetInfoRequest;
            MonitorPresetInfo info;

            try
            {
                // ConvertToMonitorPresetInfo reads only the object-level Id, DefinitionXml and
                // LastModified.
                monitorPresetInfoRequest = ConvertToMonitorPresetInfo(monitorPresetInfo);
                // Only the id and definition XML are sent; the three context ids are used purely
                // to label the mapped reply.
                info = CallWithRetry(() => ServiceClient.UpdateMonitorPreset(monitorPresetInfoRequest.Id, monitorPresetInfoRequest.DefinitionXml));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(info, monitorId, videoWallPresetId, videoWallId);
        }

        // ViewLayout
        internal VMOWebserviceObject[] QueryViewLayouts(string viewLayoutGroupId)
        {
            ViewLayoutInfo[] viewLayoutInfo;

            try
            {
                // Every layout in the reply is labelled with the caller's group id as
                // ParentServerGroupId and as a ViewLayoutGroup relation.
                viewLayoutInfo = CallWithRetry(() => ServiceClient.QueryViewLayouts(viewLayoutGroupId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObjects(viewLayoutInfo, viewLayoutGroupId);
        }

        internal VMOWebserviceObject QueryViewLayout(string viewLayoutGroupId, string viewLayoutName)
        {
            ViewLayoutInfo viewLayoutInfo;

            try
            {
                // Layouts are looked up by name within a group; there is no by-id query here.
                viewLayoutInfo = CallWithRetry(() => ServiceClient.QueryViewLayout(viewLayoutGroupId, viewLayoutName));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }
            return ConvertToVMOWebserviceObject(viewLayoutInfo, viewLayoutGroupId);
        }

        // View
        internal VMOWebserviceObject[] QueryViews(string viewGroupId, VmoRelation[] relations, string viewGroupEntityName)
        {
            ViewInfo[] viewInfo;

            try
            {
                // Only the group id reaches the service; the relations and entity name shape the
                // mapped result.
                viewInfo = CallWithRetry(() => ServiceClient.QueryViews(viewGroupId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            // Wall and monitor ids are null for group-listed views, so each result gets only the
            // group relation plus the parent relations, and only when viewGroupEntityName is
            // non-empty.
            return ConvertToVMOWebserviceObjects(viewInfo, null, null, viewGroupId, relations, viewGroupEntityName);
        }

        internal VMOWebserviceObject QueryViewById(string viewId, string videoWallId, string monitorId, string viewGroupId, string viewGroupEntityName)
        {
            ViewInfo viewInfo;

            try
            {
                // The three context ids do not reach the service; they only decide which
                // properties and relations the result carries.
                viewInfo = CallWithRetry(() => ServiceClient.QueryViewById(viewId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            // Parent relations are passed as null here, so a view fetched by id gets at most the
            // direct group relation, never the wider ancestry that QueryViews can add.
            return ConvertToVMOWebserviceObject(viewInfo, videoWallId, monitorId, viewGroupId, null, viewGroupEntityName);
        }

        internal VMOWebserviceObject CreateView(string viewGroupId, VMOWebserviceObject viewInfo, CustomPropertyCollection customProperties, VMOWebserviceObject[] viewItemInfos, CustomPropertyCollection[] viewItemsCustomProperties, VmoRelation[] parentRelations, string viewGroupEntityName)
        {
            ViewInfo viewInfoRequest;
            ViewInfo viewInfoResponse = null;

            try
            {
                // For views the request Id comes from the "Id" property, not from the object-level
                // Id that the wall, preset and monitor converters use.
                viewInfoRequest = ConvertToViewInfo(viewInfo);
                // A fresh ViewOptions is created because ConvertToViewInfo does not allocate one,
                // unlike the wall, preset and monitor converters.
                viewInfoRequest.ViewOptions = new ViewOptions();
                viewInfoRequest.ViewOptions.CustomProperties = ManagementServerProxy.ConvertToCustomPropertyInfos(viewInfo.Properties.GetPropertyValue<string>("Id"), customProperties.DirtyCustomPropertyArray());
                // The user-defined id mirrors the request Id, which is null when the source object
                // has no "Id" property.
                viewInfoRequest.ViewOptions.UserDefinedId = viewInfoRequest.Id;
                var viewItemInfoList = new List<ViewItemInfo>();

                // viewItemsCustomProperties is read in parallel with viewItemInfos, so it needs at
                // least as many entries; for example, three view items read custom property
                // collections 0, 1 and 2.
                for (int i = 0; i < viewItemInfos.GetLength(0); i++)
                {
                    // The loop index becomes each item's Position, so items are placed in the
                    // order the array lists them, starting at 0.
                    var viewItemInfoRequest = ConvertToViewItemInfo(viewItemInfos[i], i);
                    viewItemInfoRequest.ViewItemOptions = new ViewItemOptions();
                    // Item custom properties are keyed by the item's own Id, taken from its "Id"
                    // property.
                    viewItemInfoRequest.ViewItemOptions.CustomProperties = ManagementServerProxy.ConvertToCustomPropertyInfos(viewItemInfoRequest.Id, viewItemsCustomProperties[i].DirtyCustomPropertyArray());
                    viewItemInfoRequest.ViewItemOptions.UserDefinedId = viewItemInfoRequest.Id;
                    viewItemInfoList.Add(viewItemInfoRequest);
                }
                // All view items travel inside the view options, so the view and its items are
                // created by the single service call that follows.
                viewInfoRequest.ViewOptions.ViewItems = viewItemInfoList.ToArray();

                viewInfoResponse = CallWithRetry(() => ServiceClient.CreateView(viewGroupId, viewInfoRequest.Name, viewInfoRequest.Description, viewInfoRequest.DefinitionXml, viewInfoRequest.ViewOptions));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            // The parentRelations argument is attached only when both viewGroupId and
            // viewGroupEntityName are non-empty, as ConvertToVMOWebserviceObject for views
            // requires.
            return ConvertToVMOWebserviceObject(viewInfoResponse, null, null, viewGroupId, parentRelations, viewGroupEntityName);
        }

        internal VMOWebserviceObject UpdateView(string videoWallId, string monitorId, string viewGroupId,
            VMOWebserviceObject viewInfo, CustomPropertyCollection customProperties)
        {
            ViewInfo viewInfoRequest;
            ViewInfo viewInfoResponse = null;

            try
            {
                viewInfoRequest = ConvertToViewInfo(viewInfo);
                // Update sets only custom properties on the new options, with no UserDefinedId and
                // no ViewItems, so view items are not sent with an update.
                viewInfoRequest.ViewOptions = new ViewOptions();
                viewInfoRequest.ViewOptions.CustomProperties = ManagementServerProxy.ConvertToCustomPropertyInfos(viewInfoRequest.Id, customProperties.DirtyCustomPropertyArray());
                viewInfoResponse =
                    CallWithRetry(() => ServiceClient.UpdateView(viewInfoRequest.Id, viewInfoRequest.Name, viewInfoRequest.Description, viewInfoRequest.DefinitionXml, viewInfoRequest.ViewOptions));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            // A null entity name means the result never gets the group relation or
            // ParentServerGroupId, even when viewGroupId is given; only monitor and wall context
            // can appear.
            return ConvertToVMOWebserviceObject(viewInfoResponse, videoWallId, monitorId, viewGroupId, null, null);
        }

        internal void DeleteView(string viewId)
        {
            try
            {
                // Addressed by view id alone; any reply is discarded.
                CallWithRetry(() => ServiceClient.DeleteView(viewId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }
        }

        internal VMOWebserviceObject ClearView(string videoWallId, string monitorId, string viewGroupId, string viewId)
        {
            ViewInfo response = null;

            try
            {
                // Returns the view as the service reports it after clearing, labelled with the
                // caller's wall, monitor and group context.
                response = CallWithRetry(() => ServiceClient.ClearView(viewId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(response, videoWallId, monitorId, viewGroupId, null, null);
        }

        internal VMOWebserviceObject ApplyViewToView(string videoWallId, string monitorId, string viewGroupId,
            string sourceViewId, string destinationViewId)
        {
            ViewInfo response = null;

            try
            {
                // Source is copied onto destination; the returned view is the destination as
                // reported by the service, mapped with the caller's context.
                response = CallWithRetry(() => ServiceClient.ApplyViewToView(sourceViewId, destinationViewId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(response, videoWallId, monitorId, viewGroupId, null, null);
        }

        // ViewItem
        internal VMOWebserviceObject[] QueryViewItems(string viewId)
        {
            ViewItemInfo[] viewItemInfo;

            try
            {
                // Each item in the reply is labelled with the caller's viewId; an empty or null
                // viewId leaves every item without a View relation.
                viewItemInfo = CallWithRetry(() => ServiceClient.QueryViewItems(viewId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObjects(viewItemInfo, viewId);
        }

        internal VMOWebserviceObject QueryViewItem(string viewItemId, string viewId)
        {
            ViewItemInfo viewItemInfo = null;

            try
            {
                // Only the item id reaches the service; viewId just labels the result.
                viewItemInfo = CallWithRetry(() => ServiceClient.QueryViewItemById(viewItemId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(viewItemInfo, viewId);
        }

        internal VMOWebserviceObject UpdateViewItem(string viewId, VMOWebserviceObject viewItemInfo, CustomPropertyCollection customProperties)
        {
            ViewItemInfo viewItemInfoRequest;
            ViewItemInfo viewItemInfoResponse = null;

            try
            {
                // The single-argument converter leaves Position unset, so an update does not
                // reposition the item.
                viewItemInfoRequest = ConvertToViewItemInfo(viewItemInfo);
                viewItemInfoRequest.ViewItemOptions = new ViewItemOptions();
                viewItemInfoRequest.ViewItemOptions.CustomProperties = ManagementServerProxy.ConvertToCustomPropertyInfos(viewItemInfoRequest.Id, customProperties.DirtyCustomPropertyArray());
                // Only the item id, its definition XML and the custom-property options are sent.
                viewItemInfoResponse =
                    CallWithRetry(() =>ServiceClient.UpdateViewItem(viewItemInfoRequest.Id, viewItemInfoRequest.DefinitionXml, viewItemInfoRequest.ViewItemOptions));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(viewItemInfoResponse, viewId);
        }

        internal VMOWebserviceObject ClearViewItem(string viewId, string viewItemId)
        {
            ViewItemInfo response = null;

            try
            {
                // Returns the cleared item as reported by the service, labelled with the caller's
                // viewId.
                response = CallWithRetry(() => ServiceClient.ClearViewItem(viewItemId));
            }
            catch (Exception ex)
            {
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }

            return ConvertToVMOWebserviceObject(response, viewId);
        }

        internal void ChangeViewItemId(string existingId, string newId, string viewId)
        {
            try
            {
                // Renames a view item from existingId to newId in one service call; nothing is
                // returned on success.
                CallWithRetry(() => ServiceClient.ChangeViewItemId(existingId, newId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // After a failed rename the code checks whether newId already names an item, so
                // that case can be reported with a specific exception instead of the raw service
                // error.
                VMOWebserviceObject viewItemInfo;

                try
                {
                    // This probe is itself a full service round trip through CallWithRetry and the
                    // error conversion path.
                    viewItemInfo = QueryViewItem(newId, viewId);
                }
                catch
                {
                    viewItemInfo = null;
                }

                if (viewItemInfo != null)
                {
                    // The message is taken from a resource string formatted with newId using the
                    // current culture.
                    throw new ViewItemUpdateException(
                        string.Format(System.Globalization.CultureInfo.CurrentCulture,
                            Properties.VmoResources.VMO60219, newId));
                }

                // Reached only when the probe found nothing; the original exception then goes
                // through the usual convert-or-rethrow path.
                ThrowConvertedExceptionIfNeeded(ex);
                throw;
            }
        }

        #region Convert To VmoWebserviceObject

        /// <summary>
        /// Enum and boolean options are stored as strings via ToString, while Width, Height and the
        /// dates are stored as their own values.
        /// </summary>
        private static VMOWebserviceObject ConvertToVMOWebserviceObject(VideoWallInfo videoWallInfo)
        {
            var vmoPropertyCollection = new VmoPropertyCollection
            {
                {"Id", videoWallInfo.Id},
                {"Name", videoWallInfo.Name},
                {"Description", videoWallInfo.Description},
                {"Width", videoWallInfo.VideoWallOptions.Width},
                {"Height", videoWallInfo.VideoWallOptions.Height},
                {"StatusText", videoWallInfo.VideoWallOptions.StatusText.ToString()},
                {"TitleBar", videoWallInfo.VideoWallOptions.TitleBar.ToString()},
                {"CreatedDate", videoWallInfo.CreatedDate},
                {"LastModified", videoWallInfo.LastModified}
            };

            // Video walls are given no relations, being the top of the hierarchy handled here.
            return new VMOWebserviceObject(vmoPropertyCollection, new VmoRelationCollection(), videoWallInfo.Id, "VideoWall");
        }

        private static VMOWebserviceObject[] ConvertToVMOWebserviceObjects(VideoWallInfo[] videoWallInfo)
        {
            var vmoObjectArray = new List<VMOWebserviceObject>();
            // An empty reply array yields an empty result array.
            foreach (var vwi in videoWallInfo)
            {
                vmoObjectArray.Add(ConvertToVMOWebserviceObject(vwi));
            }
            return vmoObjectArray.ToArray();
        }

        /// <summary>
        /// The wall id is recorded twice, once as the VideoWallId property and once as a VideoWall
        /// relation, both from the argument rather than the reply.
        /// </summary>
        private static VMOWebserviceObject ConvertToVMOWebserviceObject(VideoWallPresetInfo videoWallPresetInfo, string videoWallId)
        {
            var vmoPropertyCollection = new VmoPropertyCollection
            {
                {"Id", videoWallPresetInfo.Id},
                {"Name", videoWallPresetInfo.Name},
                {"Description", videoWallPresetInfo.Description},
                {"CreatedDate", videoWallPresetInfo.CreatedDate},
                {"LastModified", videoWallPresetInfo.LastModified},
                {"VideoWallId", videoWallId}
            };

            var vmoRelationCollection = new VmoRelationCollection
            {
                new VmoRelation("VideoWall", videoWallId)
            };

            return new VMOWebserviceObject(vmoPropertyCollection, vmoRelationCollection, videoWallPresetInfo.Id, "VideoWallPreset");
        }

        private static VMOWebserviceObject[] ConvertToVMOWebserviceObjects(VideoWallPresetInfo[] videoWallPresetInfo, string videoWallId)
        {
            var vmoObjectArray = new List<VMOWebserviceObject>();
            foreach (var vpi in videoWallPresetInfo)
            {
                vmoObjectArray.Add(ConvertToVMOWebserviceObject(vpi, videoWallId));
            }
            return vmoObjectArray.ToArray();
        }

        /// <summary>
        /// NoLayout and EmptyViewItems are stored as strings here, while the reverse converter
        /// reads them back typed as PresetLayoutMethodInfo.
        /// </summary>
        private static VMOWebserviceObject ConvertToVMOWebserviceObject(MonitorInfo monitorInfo, string videoWallId, VmoRelationCollection relations)
        {
            var vmoPropertyCollection = new VmoPropertyCollection
            {
                {"Id", monitorInfo.Id},
                {"Name", monitorInfo.Name},
                {"Description", monitorInfo.Description},
                {"ViewId", monitorInfo.ViewId},
                {"AspectRatio", monitorInfo.MonitorOptions.AspectRatio.ToString()},
                {"MonitorSize", monitorInfo.MonitorOptions.MonitorSize},
                {"EmptyViewItems", monitorInfo.MonitorOptions.EmptyViewItems.ToString()},
                {"InsertionMethod", monitorInfo.MonitorOptions.InsertionMethod.ToString()},
                {"LocationX", monitorInfo.MonitorOptions.Location.X},
                {"LocationY", monitorInfo.MonitorOptions.Location.Y},
                {"NoLayout", monitorInfo.MonitorOptions.NoLayout.ToString()},
                {"CreatedDate", monitorInfo.CreatedDate},
                {"LastModified", monitorInfo.LastModified},
                {"VideoWallId", videoWallId}
            };
            // A null relations argument is replaced by an empty collection, so the result always
            // has a relation collection.
            if (relations == null)
            {
                relations = new VmoRelationCollection();
            }

            return new VMOWebserviceObject(vmoPropertyCollection, relations, monitorInfo.Id, "Monitor");
        }

        private static VMOWebserviceObject[] ConvertToVMOWebserviceObjects(MonitorInfo[] monitorInfo, string videoWallId)
        {
            var vmoObjectArray = new List<VMOWebserviceObject>();
            foreach (var mi in monitorInfo)
            {
                // Passing null relations gives every listed monitor an empty relation collection.
                vmoObjectArray.Add(ConvertToVMOWebserviceObject(mi, videoWallId, null));
            }
            return vmoObjectArray.ToArray();
        }

        /// <summary>
        /// Monitor presets carry no name or description here; their identity comes from the three
        /// relations to wall, monitor and wall preset, all taken from the arguments.
        /// </summary>
        private static VMOWebserviceObject ConvertToVMOWebserviceObject(MonitorPresetInfo monitorPresetInfo, string monitorId, string videoWallPresetId, string videoWallId)
        {
            var vmoPropertyCollection = new VmoPropertyCollection
            {
                {"Id", monitorPresetInfo.Id},
                {"DefinitionXml", monitorPresetInfo.DefinitionXml},
                {"LastModified", monitorPresetInfo.LastModified},
                {"VideoWallPresetId", videoWallPresetId},
                {"MonitorId", monitorId},
                {"VideoWallId", videoWallId}
            };

            var vmoRelationCollection = new VmoRelationCollection
            {
                new VmoRelation("VideoWall", videoWallId),
                new VmoRelation("Monitor", monitorId),
                new VmoRelation("VideoWallPreset", videoWallPresetId)
            };

            return new VMOWebserviceObject(vmoPropertyCollection, vmoRelationCollection, monitorPresetInfo.Id, "MonitorPreset");
        }

        private static VMOWebserviceObject ConvertToVMOWebserviceObject(ViewLayoutInfo viewLayoutInfo, string viewLayoutGroupId)
        {
            // The layout group id is stored under ParentServerGroupId, the same key used for a
            // view's group.
            var vmoPropertyCollection = new VmoPropertyCollection
            {
                {"Id", viewLayoutInfo.Id},
                {"Name", viewLayoutInfo.Name},
                {"Description", viewLayoutInfo.Description},
                {"DefinitionXml", viewLayoutInfo.DefinitionXml},
                {"LastModified", viewLayoutInfo.LastModified},
                {"CreatedDate", viewLayoutInfo.CreatedDate},
                {"ParentServerGroupId", viewLayoutGroupId}
            };

            var vmoRelationCollection = new VmoRelationCollection
            {
                new VmoRelation("ViewLayoutGroup", viewLayoutGroupId)
            };

            return new VMOWebserviceObject(vmoPropertyCollection, vmoRelationCollection, viewLayoutInfo.Id, "ViewLayout");
        }

        private static VMOWebserviceObject[] ConvertToVMOWebserviceObjects(ViewLayoutInfo[] viewLayoutInfo, string viewLayoutGroupId)
        {
            var vmoObjectArray = new List<VMOWebserviceObject>();
            foreach (var vli in viewLayoutInfo)
            {
                vmoObjectArray.Add(ConvertToVMOWebserviceObject(vli, viewLayoutGroupId));
            }
            return vmoObjectArray.ToArray();
        }

        /// <summary>
        /// Context properties and relations are added only for non-empty ids, so the result for the
        /// same view differs with the calling operation's context.
        /// </summary>
        private static VMOWebserviceObject ConvertToVMOWebserviceObject(ViewInfo viewInfo,
            string videoWallId, string monitorId, string viewGroupId, VmoRelation[] parentRelations, string viewGroupEntityName)
        {
            var vmoPropertyCollection = new VmoPropertyCollection
            {
                {"Id", viewInfo.Id},
                {"Name", viewInfo.Name},
                {"Description", viewInfo.Description},
                {"CreatedDate", viewInfo.CreatedDate},
                {"LastModified", viewInfo.LastModified},
                {"DefinitionXml", viewInfo.DefinitionXml}
            };

            var vmoRelationCollection = new VmoRelationCollection();
            // Monitor context is added first and wall context second, which fixes their order in
            // the relation collection.
            if (!string.IsNullOrEmpty(monitorId))
            {
                vmoPropertyCollection.Add("MonitorId", monitorId);
                vmoRelationCollection.Add(new VmoRelation("Monitor", monitorId));
            }
            if (!string.IsNullOrEmpty(videoWallId))
            {
                vmoPropertyCollection.Add("VideoWallId", videoWallId);
                vmoRelationCollection.Add(new VmoRelation("VideoWall", videoWallId));
            }
            // The group is linked only when both the id and the entity name are present, because
            // the entity name becomes the relation's type; for example, a group id with a null
            // entity name adds nothing.
            if (!string.IsNullOrEmpty(viewGroupId) && !string.IsNullOrEmpty(viewGroupEntityName))
            {
                vmoPropertyCollection.Add("ParentServerGroupId", viewGroupId);
                vmoRelationCollection.Add(new VmoRelation(viewGroupEntityName, viewGroupId));
                // Parent relations are appended after the direct group relation, and only when
                // that group relation was added.
                if (parentRelations != null)
                {
                    vmoRelationCollection.AddRange(parentRelations);
                }
            }

            return new VMOWebserviceObject(vmoPropertyCollection, vmoRelationCollection, viewInfo.Id, "View");
        }

        private static VMOWebserviceObject[] ConvertToVMOWebserviceObjects(ViewInfo[] viewInfo,
            string videoWallId, string monitorId, string viewGroupId, VmoRelation[] parentRelations, string viewGroupEntityName)
        {
            var vmoObjectArray = new List<VMOWebserviceObject>();
            foreach (var vi in viewInfo)
            {
                vmoObjectArray.Add(ConvertToVMOWebserviceObject(vi, videoWallId, monitorId, viewGroupId, parentRelations, viewGroupEntityName));
            }
            return vmoObjectArray.ToArray();
        }

        private static VMOWebserviceObject ConvertToVMOWebserviceObject(ViewItemInfo viewItemInfo, string viewId)
        {
            var vmoPropertyCollection = new VmoPropertyCollection
            {
                { "Id", viewItemInfo.Id },
                { "DefinitionXml", viewItemInfo.DefinitionXml }
            };

            // View items get a View relation only when viewId is non-empty; otherwise the relation
            // collection stays empty.
            var vmoRelationCollection = new VmoRelationCollection();
            if (!string.IsNullOrEmpty(viewId))
            {
                vmoPropertyCollection.Add("ViewId", viewId);
                vmoRelationCollection.Add(new VmoRelation("View", viewId));
            }
            return new VMOWebserviceObject(vmoPropertyCollection, vmoRelationCollection, viewItemInfo.Id, "ViewItem");
        }

        private static VMOWebserviceObject[] ConvertToVMOWebserviceObjects(ViewItemInfo[] viewItemInfo, string viewId)
        {
            var vmoObjectArray = new List<VMOWebserviceObject>();
            foreach (var vii in viewItemInfo)
            {
                vmoObjectArray.Add(ConvertToVMOWebserviceObject(vii, viewId));
            }
            return vmoObjectArray.ToArray();
        }
        #endregion

        #region Convert To VMO ManagementObject
        /// <summary>
        /// Each field is copied only when its key is present, so absent keys leave the service
        /// type's defaults in place.
        /// </summary>
        private static VideoWallInfo ConvertToVideoWallInfo(VMOWebserviceObject vmoWebserviceObject)
        {
            var videoWallInfo = new VideoWallInfo()
            {
                VideoWallOptions = new VideoWallOptions()
            };

            // The object-level Id becomes the request Id, while the "Id" property feeds
            // UserDefinedId below; the two can differ.
            videoWallInfo.Id = vmoWebserviceObject.Id;

            if (vmoWebserviceObject.Properties.ContainsKey("Id"))
            {
                videoWallInfo.VideoWallOptions.UserDefinedId = vmoWebserviceObject.Properties.GetPropertyValue<string>("Id");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("Name"))
            {
                videoWallInfo.Name = vmoWebserviceObject.Properties.GetPropertyValue<string>("Name");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("Description"))
            {
                videoWallInfo.Description = vmoWebserviceObject.Properties.GetPropertyValue<string>("Description");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("Width"))
            {
                videoWallInfo.VideoWallOptions.Width = vmoWebserviceObject.Properties.GetPropertyValue<double>("Width");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("Height"))
            {
                videoWallInfo.VideoWallOptions.Height = vmoWebserviceObject.Properties.GetPropertyValue<double>("Height");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("StatusText"))
            {
                // Read back as bool, whereas the forward converter stored StatusText as its string
                // form.
                videoWallInfo.VideoWallOptions.StatusText = vmoWebserviceObject.Properties.GetPropertyValue<bool>("StatusText");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("TitleBar"))
            {
                // Read as TitleBar and then cast to the proxy's TitleBar type; the cast names the
                // same type explicitly.
                videoWallInfo.VideoWallOptions.TitleBar = (VideoOS.Management.Client.Proxy.TitleBar)vmoWebserviceObject.Properties.GetPropertyValue<TitleBar>("TitleBar");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("CreatedDate"))
            {
                videoWallInfo.CreatedDate = vmoWebserviceObject.Properties.GetPropertyValue<DateTime>("CreatedDate");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("LastModified"))
            {
                videoWallInfo.LastModified = vmoWebserviceObject.Properties.GetPropertyValue<DateTime>("LastModified");
            }

            return videoWallInfo;
        }

        /// <summary>
        /// Mirrors the wall converter: object-level Id to request Id, "Id" property to
        /// UserDefinedId, and other fields only when present.
        /// </summary>
        private static VideoWallPresetInfo ConvertToVideoWallPresetInfo(VMOWebserviceObject vmoWebserviceObject)
        {
            var videoWallPresetInfo = new VideoWallPresetInfo()
            {
                VideoWallPresetOptions = new VideoWallPresetOptions()
            };

            videoWallPresetInfo.Id = vmoWebserviceObject.Id;

            if (vmoWebserviceObject.Properties.ContainsKey("Id"))
            {
                videoWallPresetInfo.VideoWallPresetOptions.UserDefinedId = vmoWebserviceObject.Properties.GetPropertyValue<string>("Id");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("Name"))
            {
                videoWallPresetInfo.Name = vmoWebserviceObject.Properties.GetPropertyValue<string>("Name");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("Description"))
            {
                videoWallPresetInfo.Description = vmoWebserviceObject.Properties.GetPropertyValue<string>("Description");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("CreatedDate"))
            {
                videoWallPresetInfo.CreatedDate = vmoWebserviceObject.Properties.GetPropertyValue<DateTime>("CreatedDate");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("LastModified"))
            {
                videoWallPresetInfo.LastModified = vmoWebserviceObject.Properties.GetPropertyValue<DateTime>("LastModified");
            }

            return videoWallPresetInfo;
        }

        private static MonitorInfo ConvertToMonitorInfo(VMOWebserviceObject vmoWebserviceObject)
        {
            var monitorInfo = new MonitorInfo()
            {
                MonitorOptions = new MonitorOptions()
            };
            // The location is built separately and assigned at the end, so LocationX and LocationY
            // can each be set independently and missing values keep the new object's defaults.
            var monitorLocation = new VideoOS.Management.Client.Proxy.MonitorLocationInfo();

            monitorInfo.Id = vmoWebserviceObject.Id;

            if (vmoWebserviceObject.Properties.ContainsKey("Id"))
            {
                monitorInfo.MonitorOptions.UserDefinedId = vmoWebserviceObject.Properties.GetPropertyValue<string>("Id");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("Name"))
            {
                monitorInfo.Name = vmoWebserviceObject.Properties.GetPropertyValue<string>("Name");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("Description"))
            {
                monitorInfo.Description = vmoWebserviceObject.Properties.GetPropertyValue<string>("Description");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("ViewId"))
            {
                monitorInfo.ViewId = vmoWebserviceObject.Properties.GetPropertyValue<string>("ViewId");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("AspectRatio"))
            {
                monitorInfo.MonitorOptions.AspectRatio = (VideoOS.Management.Client.Proxy.AspectRatioInfo)vmoWebserviceObject.Properties.GetPropertyValue<AspectRatioInfo>("AspectRatio");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("MonitorSize"))
            {
                // Read as float, matching the type of MonitorOptions.MonitorSize.
                monitorInfo.MonitorOptions.MonitorSize = vmoWebserviceObject.Properties.GetPropertyValue<float>("MonitorSize");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("EmptyViewItems"))
            {
                monitorInfo.MonitorOptions.EmptyViewItems = vmoWebserviceObject.Properties.GetPropertyValue<PresetLayoutMethodInfo>("EmptyViewItems");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("InsertionMethod"))
            {
                monitorInfo.MonitorOptions.InsertionMethod = (VideoOS.Management.Client.Proxy.ElementInsertionMethodInfo)vmoWebserviceObject.Properties.GetPropertyValue<ElementInsertionMethodInfo>("InsertionMethod");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("LocationX"))
            {
                monitorLocation.X = vmoWebserviceObject.Properties.GetPropertyValue<double>("LocationX");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("LocationY"))
            {
                monitorLocation.Y = vmoWebserviceObject.Properties.GetPropertyValue<double>("LocationY");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("NoLayout"))
            {
                monitorInfo.MonitorOptions.NoLayout = vmoWebserviceObject.Properties.GetPropertyValue<PresetLayoutMethodInfo>("NoLayout");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("CreatedDate"))
            {
                monitorInfo.CreatedDate = vmoWebserviceObject.Properties.GetPropertyValue<DateTime>("CreatedDate");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("LastModified"))
            {
                monitorInfo.LastModified = vmoWebserviceObject.Properties.GetPropertyValue<DateTime>("LastModified");
            }
            // Assigned unconditionally, so the returned MonitorOptions always carries a location
            // object.
            monitorInfo.MonitorOptions.Location = monitorLocation;

            return monitorInfo;
        }

        /// <summary>
        /// No options object is created, since UpdateMonitorPreset sends only Id and DefinitionXml.
        /// </summary>
        private static MonitorPresetInfo ConvertToMonitorPresetInfo(VMOWebserviceObject vmoWebserviceObject)
        {
            var monitorPresetInfo = new MonitorPresetInfo();

            monitorPresetInfo.Id = vmoWebserviceObject.Id;

            if (vmoWebserviceObject.Properties.ContainsKey("DefinitionXml"))
            {
                monitorPresetInfo.DefinitionXml = vmoWebserviceObject.Properties.GetPropertyValue<string>("DefinitionXml");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("LastModified"))
            {
                monitorPresetInfo.LastModified = vmoWebserviceObject.Properties.GetPropertyValue<DateTime>("LastModified");
            }

            return monitorPresetInfo;
        }

        /// <summary>
        /// Unlike the wall, preset and monitor converters, the Id is taken only from the "Id"
        /// property and ViewOptions is left for callers to create.
        /// </summary>
        private static ViewInfo ConvertToViewInfo(VMOWebserviceObject vmoWebserviceObject)
        {
            var viewInfo = new ViewInfo();

            if (vmoWebserviceObject.Properties.ContainsKey("Id"))
            {
                viewInfo.Id = vmoWebserviceObject.Properties.GetPropertyValue<string>("Id");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("Name"))
            {
                viewInfo.Name = vmoWebserviceObject.Properties.GetPropertyValue<string>("Name");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("Description"))
            {
                viewInfo.Description = vmoWebserviceObject.Properties.GetPropertyValue<string>("Description");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("DefinitionXml"))
            {
                viewInfo.DefinitionXml = vmoWebserviceObject.Properties.GetPropertyValue<string>("DefinitionXml");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("CreatedDate"))
            {
                viewInfo.CreatedDate = vmoWebserviceObject.Properties.GetPropertyValue<DateTime>("CreatedDate");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("LastModified"))
            {
                viewInfo.LastModified = vmoWebserviceObject.Properties.GetPropertyValue<DateTime>("LastModified");
            }

            return viewInfo;
        }

        /// <summary>
        /// Used only by CreateView, where position is the item's index in the submitted array.
        /// </summary>
        private static ViewItemInfo ConvertToViewItemInfo(VMOWebserviceObject vmoWebserviceObject, int position)
        {
            var viewItemInfo = ConvertToViewItemInfo(vmoWebserviceObject);
            viewItemInfo.Position = position;
            return viewItemInfo;
        }

        /// <summary>
        /// Only Id and DefinitionXml are mapped; ViewItemOptions and Position are left for callers
        /// to set.
        /// </summary>
        private static ViewItemInfo ConvertToViewItemInfo(VMOWebserviceObject vmoWebserviceObject)
        {
            var viewItemInfo = new ViewItemInfo();
            if (vmoWebserviceObject.Properties.ContainsKey("Id"))
            {
                viewItemInfo.Id = vmoWebserviceObject.Properties.GetPropertyValue<string>("Id");
            }
            if (vmoWebserviceObject.Properties.ContainsKey("DefinitionXml"))
            {
                viewItemInfo.DefinitionXml = vmoWebserviceObject.Properties.GetPropertyValue<string>("DefinitionXml");
            }
            return viewItemInfo;
        }

        #endregion
    }
}
