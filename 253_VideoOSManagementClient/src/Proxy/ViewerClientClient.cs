/*
 * Wraps a generated WCF client for the viewer client service. It exposes video walls, video wall
 * presets, monitors, monitor presets, view layouts, views and view items to the rest of the client
 * library. Initialize builds the ServiceClient that the operations call, replacing and closing any
 * earlier one. Every operation follows one path: the service call is wrapped in a lambda and
 * handed to the base class's CallWithRetry. An OutOfMemoryException is rethrown unchanged, and any
 * other exception goes to HandleException, whose returned exception is thrown. ServiceClient and
 * IsInitialized are state held by the base class and shared by all members.
 */
using System;
using System.ServiceModel;
using VideoOS.Management.Common;

namespace VideoOS.Management.Client.Proxy
{
    /// <summary>
    /// Internal and sealed, so it is only built inside this assembly through the constructor below,
    /// with ConnectionSettings handed to the base class.
    /// </summary>
    internal sealed class ViewerClientClient : ProxyClientServiceBase<ViewerClientServiceClient>
    {
        /// <summary>
        /// Service name handed to the base class; how it is combined with the connection settings
        /// is decided in the base class.
        /// </summary>
        public override string ServiceName => "ViewerClientService.svc";

        /// <summary>
        /// A fixed URN identifying the service; a new Uri instance is created on every read of the
        /// property.
        /// </summary>
        public override Uri ServiceAddress => new Uri("urn:videoos:management:server:viewerclientservice");
        /// <summary>
        /// Exposes the channel factory rather than the client itself; the null-conditional makes
        /// this null while no ServiceClient exists yet.
        /// </summary>
        public override ICommunicationObject CommunicationObject => ServiceClient?.ChannelFactory;

        /// <summary>
        /// Creates no service client; ServiceClient is only built when Initialize runs.
        /// </summary>
        internal ViewerClientClient(ConnectionSettings connectionSettings) : base(connectionSettings)
        {
        }

        /// <summary>
        /// Initializes this instance with the given ConnectionSettings
        /// </summary>
        public override void Initialize()
        {
            // Skipped on the first Initialize; on later calls the previous client is shut down
            // before it is replaced, so its channel is not left open.
            if (ServiceClient != null)
            {
                try
                {
                    // Close performs an orderly shutdown and can throw, for example when the
                    // client is faulted or the close times out.
                    ServiceClient.Close();
                }
                catch (OutOfMemoryException)
                {
                    // Rethrown before the bare catch so running out of memory is never hidden
                    // behind an Abort.
                    throw;
                }
                catch
                {
                    // Abort tears the client down without the shutdown exchange, which also works
                    // when Close failed or the client was faulted.
                    ServiceClient.Abort();
                }
            }

            // Binding and endpoint address come from the base class, so every client is built from
            // the same connection settings.
            ServiceClient = new ViewerClientServiceClient(GetBinding(), GetEndpointAddress());
            // Endpoint and credentials are configured right after construction, before any call
            // opens the channel, because WCF no longer accepts such changes once the factory is
            // open.
            ConfigureEndpoint(ServiceClient.Endpoint);
            ConfigureCredentials(ServiceClient.ClientCredentials);

            // Set last, so an exception while building or configuring the new client leaves the
            // flag as it was.
            IsInitialized = true;
        }

        /// <summary>
        /// Returns every video wall the service reports. The lambda reads the ServiceClient
        /// property each time it runs, so if the client is replaced between attempts, a later
        /// attempt calls the new one.
        /// </summary>
        internal VideoWallInfo[] QueryVideoWalls()
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryVideoWalls());
            }
            catch (OutOfMemoryException)
            {
                // Listed before the general catch so it takes precedence; without it
                // HandleException would also receive out-of-memory errors.
                throw;
            }
            catch (Exception ex)
            {
                // HandleException returns the exception instead of throwing it; the throw here
                // lets the compiler see that this path never falls through without a return value.
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Looks up a single wall by its identifier; the result is whatever the service returns.
        /// </summary>
        internal VideoWallInfo QueryVideoWallById(string videoWallId)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryVideoWallById(videoWallId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Same lookup as by id, keyed on the wall name instead.
        /// </summary>
        internal VideoWallInfo QueryVideoWallByName(string videoWallName)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryVideoWallByName(videoWallName));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal VideoWallInfo CreateVideoWall(VideoWallInfo videoWallInfo)
        {
            try
            {
                // Only Name, Description and VideoWallOptions are sent, so any Id on the argument
                // is ignored and the caller should use the returned object. A null argument throws
                // inside the lambda and so reaches CallWithRetry and then HandleException.
                return CallWithRetry(() => ServiceClient.CreateVideoWall(videoWallInfo.Name, videoWallInfo.Description, videoWallInfo.VideoWallOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal VideoWallInfo UpdateVideoWall(VideoWallInfo videoWallInfo)
        {
            try
            {
                // Unlike create, the Id is sent so the service can find the wall to change; the
                // returned object reflects the service's result.
                return CallWithRetry(() => ServiceClient.UpdateVideoWall(videoWallInfo.Id, videoWallInfo.Name, videoWallInfo.Description, videoWallInfo.VideoWallOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal void DeleteVideoWall(string videoWallId)
        {
            try
            {
                // Nothing is returned to the caller; a failure surfaces only as the exception
                // produced by HandleException.
                CallWithRetry(() => ServiceClient.DeleteVideoWall(videoWallId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// Lists the presets of the wall given by id.
        /// </summary>
        internal VideoWallPresetInfo[] QueryVideoWallPresets(string videoWallId)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryVideoWallPresets(videoWallId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal VideoWallPresetInfo QueryVideoWallPresetById(string videoWallPresetId)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryVideoWallPresetById(videoWallPresetId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        /// <summary>
        /// The lookup needs the wall name together with the preset name, not the preset name alone.
        /// </summary>
        internal VideoWallPresetInfo QueryVideoWallPresetByName(string videoWallName, string videoWallPresetName)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryVideoWallPresetByName(videoWallName, videoWallPresetName));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal VideoWallPresetInfo CreateVideoWallPreset(string videoWallId, VideoWallPresetInfo videoWallPresetInfo)
        {
            try
            {
                // The wall id is a separate argument and the preset's own Id is not sent; the
                // created preset comes back from the service.
                return CallWithRetry(() => ServiceClient.CreateVideoWallPreset(videoWallId, videoWallPresetInfo.Name, videoWallPresetInfo.Description, videoWallPresetInfo.VideoWallPresetOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal VideoWallPresetInfo UpdateVideoWallPreset(VideoWallPresetInfo videoWallPresetInfo)
        {
            try
            {
                // Sends the preset Id with its name, description and options; the wall it belongs
                // to is not sent.
                return CallWithRetry(() => ServiceClient.UpdateVideoWallPreset(videoWallPresetInfo.Id, videoWallPresetInfo.Name, videoWallPresetInfo.Description, videoWallPresetInfo.VideoWallPresetOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal void DeleteVideoWallPreset(string videoWallPresetId)
        {
            try
            {
                CallWithRetry(() => ServiceClient.DeleteVideoWallPreset(videoWallPresetId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal void ActivateVideoWallPreset(string videoWallPresetId)
        {
            try
            {
                // No return value; the caller has no result here beyond the absence of an
                // exception.
                CallWithRetry(() => ServiceClient.ActivateVideoWallPreset(videoWallPresetId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal MonitorInfo[] QueryMonitors(string videoWallId)
        {
            try
            {
                // Lists the monitors of the wall given by id.
                return CallWithRetry(() => ServiceClient.QueryMonitors(videoWallId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal MonitorInfo QueryMonitorById(string monitorId)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryMonitorById(monitorId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal MonitorInfo QueryMonitorByName(string videoWallName, string monitorName)
        {
            try
            {
                // As with presets, the lookup takes the wall name alongside the monitor name.
                return CallWithRetry(() => ServiceClient.QueryMonitorByName(videoWallName, monitorName));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal MonitorInfo CreateMonitor(string videoWallId, MonitorInfo monitorInfo)
        {
            try
            {
                // Create does not send ViewId, whereas UpdateMonitor does, so a view can only be
                // set through an update here.
                return CallWithRetry(() => ServiceClient.CreateMonitor(videoWallId, monitorInfo.Name, monitorInfo.Description, monitorInfo.MonitorOptions));

            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal MonitorInfo UpdateMonitor(MonitorInfo monitorInfo)
        {
            try
            {
                // Sends ViewId in addition to the fields that create sends.
                return CallWithRetry(() => ServiceClient.UpdateMonitor(monitorInfo.Id, monitorInfo.Name, monitorInfo.Description, monitorInfo.ViewId, monitorInfo.MonitorOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal void DeleteMonitor(string monitorId)
        {
            try
            {
                CallWithRetry(() => ServiceClient.DeleteMonitor(monitorId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal MonitorInfo ApplyLayout(string monitorId, string layoutId)
        {
            try
            {
                // Returns the monitor as the service reports it after the layout is applied.
                return CallWithRetry(() => ServiceClient.ApplyLayout(monitorId, layoutId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal MonitorInfo ApplyCamerasToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition)
        {
            try
            {
                // Camera and camera group arrays and the start position are forwarded unchanged;
                // how the service treats null arrays or an out-of-range position is up to the
                // service.
                return CallWithRetry(() => ServiceClient.ApplyCamerasToMonitorView(monitorId, cameras, cameraGroups, fromPosition));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal MonitorInfo ApplyCamerasAndLayoutToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId)
        {
            try
            {
                // Same forwarding as ApplyCamerasToMonitorView, with the layout id added in the
                // same call.
                return CallWithRetry(() => ServiceClient.ApplyCamerasAndLayoutToMonitorView(monitorId, cameras, cameraGroups, fromPosition, layoutId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal MonitorInfo ApplyViewItemXmlsToMonitorView(string monitorId, string[] viewItemXmls, int fromPosition)
        {
            try
            {
                // The view item XML strings are passed as given, starting at fromPosition.
                return CallWithRetry(() => ServiceClient.ApplyViewItemXmlsToMonitorView(monitorId, viewItemXmls, fromPosition));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal MonitorPresetInfo[] QueryMonitorPresets(string monitorId)
        {
            try
            {
                // Lists the presets recorded for the monitor given by id.
                return CallWithRetry(() => ServiceClient.QueryMonitorPresets(monitorId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal MonitorPresetInfo QueryMonitorPresetByName(string monitorId, string videoWallPresetName)
        {
            try
            {
                // The second argument is forwarded as the preset name together with the monitor
                // id.
                return CallWithRetry(() => ServiceClient.QueryMonitorPresetByName(monitorId, videoWallPresetName));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal MonitorPresetInfo UpdateMonitorPreset(MonitorPresetInfo monitorPresetInfo)
        {
            try
            {
                // Only the Id and DefinitionXml are sent; other fields on the argument do not
                // reach the service.
                return CallWithRetry(() => ServiceClient.UpdateMonitorPreset(monitorPresetInfo.Id, monitorPresetInfo.DefinitionXml));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal ViewLayoutInfo[] QueryViewLayouts(string parentId)
        {
            try
            {
                // Lists layouts under the given parent id.
                return CallWithRetry(() => ServiceClient.QueryViewLayouts(parentId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal ViewLayoutInfo QueryViewLayout(string parentId, string viewLayoutName)
        {
            try
            {
                // Lookup by layout name within the given parent.
                return CallWithRetry(() => ServiceClient.QueryViewLayout(parentId, viewLayoutName));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal ViewInfo[] QueryViews( string viewGroupId)
        {
            try
            {
                // Lists the views in the view group given by id.
                return CallWithRetry(() => ServiceClient.QueryViews(viewGroupId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal ViewInfo QueryViewById(string viewId)
        {
            try
            {
                return CallWithRetry(() => ServiceClient.QueryViewById(viewId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal ViewInfo QueryViewByName(string parentId, string viewName)
        {
            try
            {
                // Lookup by view name within the given parent id.
                return CallWithRetry(() => ServiceClient.QueryViewByName(parentId, viewName));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal ViewInfo CreateView(string viewGroupId, ViewInfo viewInfo)
        {
            try
            {
                // Create sends the DefinitionXml with the name, description and options; the
                // view's own Id is not sent.
                return CallWithRetry(() => ServiceClient.CreateView(viewGroupId, viewInfo.Name, viewInfo.Description, viewInfo.DefinitionXml, viewInfo.ViewOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal ViewInfo UpdateView(ViewInfo viewInfo)
        {
            try
            {
                // Sends the same fields as create plus the Id of the view to change.
                return CallWithRetry(() => ServiceClient.UpdateView(viewInfo.Id, viewInfo.Name, viewInfo.Description, viewInfo.DefinitionXml, viewInfo.ViewOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal void DeleteView(string viewId)
        {
            try
            {
                CallWithRetry(() => ServiceClient.DeleteView(viewId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal ViewInfo ClearView(string viewId)
        {
            try
            {
                // Returns the view as the service reports it after clearing.
                return CallWithRetry(() => ServiceClient.ClearView(viewId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal ViewInfo ApplyViewToView(string sourceViewId, string destinationViewId)
        {
            try
            {
                // Argument order matters: the first id is the source and the second the
                // destination that is changed.
                return CallWithRetry(() => ServiceClient.ApplyViewToView(sourceViewId, destinationViewId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal ViewItemInfo[] QueryViewItems(string viewId)
        {
            try
            {
                // Lists the items of the view given by id.
                return CallWithRetry(() => ServiceClient.QueryViewItems(viewId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal ViewItemInfo QueryViewItem(string viewItemId)
        {
            try
            {
                // Calls the service's QueryViewItemById operation; the method name here omits the
                // ById suffix.
                return CallWithRetry(() => ServiceClient.QueryViewItemById(viewItemId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal ViewItemInfo UpdateViewItem(ViewItemInfo viewItemInfo)
        {
            try
            {
                // Sends the item Id, its DefinitionXml and its options.
                return CallWithRetry(() => ServiceClient.UpdateViewItem(viewItemInfo.Id, viewItemInfo.DefinitionXml, viewItemInfo.ViewItemOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal ViewItemInfo ClearViewItem(string viewItemId)
        {
            try
            {
                // Returns the item as the service reports it after clearing.
                return CallWithRetry(() => ServiceClient.ClearViewItem(viewItemId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }

        internal void ChangeViewItemId(string existingId, string newId)
        {
            try
            {
                // The existing id comes first and the new id second; swapping them would target a
                // different item.
                CallWithRetry(() => ServiceClient.ChangeViewItemId(existingId, newId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
        }
    }
}
