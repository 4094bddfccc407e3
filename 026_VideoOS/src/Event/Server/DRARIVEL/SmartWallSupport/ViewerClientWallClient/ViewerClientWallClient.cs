/*
 * Wraps the video wall management service as typed calls over a WCF proxy client for video walls,
 * wall presets, monitors, monitor presets, view layouts, views and view items. Initialize must run
 * first: it replaces any existing proxy with a new one built from the base class's binding,
 * endpoint address and credentials, then marks the client initialized. Every operation sends its
 * arguments through CallWithRetry on the current ServiceClient. OutOfMemoryException passes
 * through unchanged, and any other failure is turned into the exception HandleException returns,
 * which is then thrown. Create and update calls unpack an info object into separate service
 * arguments and return the object the service sends back.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;
using System.ServiceModel;

using Proxy = VideoOS.Management.VmoClient.Proxy;
using ClientProxy = VideoOS.Management.Client.Proxy;

namespace VideoOS.Event.Server.DRARIVEL.SmartWallSupport.ViewerClientWallClient
{
    /// <summary>
    /// SuppressMessageAttribute is conditional on the CODE_ANALYSIS symbol, so the #define at the
    /// top of the file is what keeps these attributes in the compiled assembly.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1724:TypeNamesShouldNotMatchNamespaces")]
    public class ViewerClientWallClient : ProxyClientServiceBase<Proxy.ViewerClientServiceClient>
    {
        public override string ServiceName => "ViewerClientService.svc";

        public override Uri ServiceAddress => new Uri("urn:videoos:management:server:viewerclientservice");

        /// <summary>
        /// Null until Initialize has created a proxy, because of the null-conditional access.
        /// </summary>
        public override ICommunicationObject CommunicationObject => ServiceClient?.ChannelFactory;

        internal ViewerClientWallClient(ConnectionSettings connectionSettings) : base(connectionSettings) { }

        [SuppressMessage("Microsoft.Reliability", "CA2000:Dispose objects before losing scope")]
        public override void Initialize()
        {
            // On a repeat call the old proxy is closed before being replaced. A graceful Close can
            // throw when the channel is faulted, so any failure other than running out of memory
            // falls back to Abort, which tears the channel down without waiting.
            if (ServiceClient != null)
            {
                try
                {
                    ServiceClient.Close();
                }
                catch (OutOfMemoryException)
                {
                    // Out of memory is rethrown rather than answered with Abort, the same rule
                    // every call below follows.
                    throw;
                }
                catch (Exception)
                {
                    ServiceClient.Abort();
                }
            }
            // The new proxy is assigned before its endpoint and credentials are configured, and
            // IsInitialized is set only after all three steps succeed; an exception in any of them
            // skips setting it.
            ServiceClient = new Proxy.ViewerClientServiceClient(GetBinding(), GetEndpointAddress());
            ConfigureEndpoint(ServiceClient.Endpoint);
            ConfigureCredentials(ServiceClient.ClientCredentials);
            IsInitialized = true;
        }

        internal ClientProxy.VideoWallInfo[] QueryVideoWalls()
        {
            // CallWithRetry receives a lambda, so ServiceClient is read each time the lambda runs
            // rather than captured once, while the arguments are captured and reused unchanged on
            // every attempt.
            try
            {
                // The array from the service is returned as is, so a null or empty result reaches
                // the caller unchanged.
                return CallWithRetry(() => ServiceClient.QueryVideoWalls());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // HandleException produces the exception object that is thrown here; the original
                // exception is passed in, not rethrown as is.
                throw HandleException(ex);
            }
        }
        internal ClientProxy.VideoWallInfo QueryVideoWallById(string videoWallId)
        {
            try
            {
                // The explicit type argument, here and in some later calls, is equivalent to the
                // inferred form used elsewhere.
                return CallWithRetry<ClientProxy.VideoWallInfo>(() => ServiceClient.QueryVideoWallById(videoWallId));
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
        internal ClientProxy.VideoWallInfo QueryVideoWallByName(string videoWallName)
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
        internal ClientProxy.VideoWallInfo CreateVideoWall(ClientProxy.VideoWallInfo videoWallInfo)
        {
            // Declared before the try so the value assigned inside it can be returned after the
            // catch blocks.
            ClientProxy.VideoWallInfo receipt = null;
            try
            {
                // Only Name, Description and VideoWallOptions are sent; the info object's Id is
                // not. A null videoWallInfo fails inside the lambda, so that
                // NullReferenceException also goes through CallWithRetry and HandleException.
                receipt = CallWithRetry(() => ServiceClient.CreateVideoWall(videoWallInfo.Name, videoWallInfo.Description, videoWallInfo.VideoWallOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            // Null here only if the service returned null, since every failure leaves the method
            // by a throw.
            return receipt;
        }
        internal ClientProxy.VideoWallInfo UpdateVideoWall(ClientProxy.VideoWallInfo videoWallInfo)
        {
            ClientProxy.VideoWallInfo receipt = null;
            try
            {
                // Unlike CreateVideoWall, the info object's Id is sent as well, ahead of the name,
                // description and options.
                receipt = CallWithRetry(() => ServiceClient.UpdateVideoWall(videoWallInfo.Id, videoWallInfo.Name, videoWallInfo.Description, videoWallInfo.VideoWallOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
        }
        internal void DeleteVideoWall(string videoWallId)
        {
            try
            {
                // The service operation returns nothing, so this call relies on a CallWithRetry
                // form that takes a lambda without a result.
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

        internal ClientProxy.VideoWallPresetInfo[] QueryVideoWallPresets(string videoWallId)
        {
            try
            {
                // Presets are listed under a wall id here, fetched by preset id alone in
                // QueryVideoWallPresetById, and by wall name plus preset name in
                // QueryVideoWallPresetByName.
                return CallWithRetry<ClientProxy.VideoWallPresetInfo[]>(() => ServiceClient.QueryVideoWallPresets(videoWallId));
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
        internal ClientProxy.VideoWallPresetInfo QueryVideoWallPresetById(string videoWallPresetId)
        {
            try
            {
                return CallWithRetry<ClientProxy.VideoWallPresetInfo>(() => ServiceClient.QueryVideoWallPresetById(videoWallPresetId));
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
        internal ClientProxy.VideoWallPresetInfo QueryVideoWallPresetByName(string videoWallName, string videoWallPresetName)
        {
            try
            {
                return CallWithRetry<ClientProxy.VideoWallPresetInfo>(() => ServiceClient.QueryVideoWallPresetByName(videoWallName, videoWallPresetName));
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
        internal ClientProxy.VideoWallPresetInfo CreateVideoWallPreset(string videoWallId, ClientProxy.VideoWallPresetInfo videoWallPresetInfo)
        {
            ClientProxy.VideoWallPresetInfo receipt = null;
            try
            {
                // The owning wall id travels separately from the preset info, whose Id is not
                // sent.
                receipt = CallWithRetry(() => ServiceClient.CreateVideoWallPreset(videoWallId, videoWallPresetInfo.Name, videoWallPresetInfo.Description, videoWallPresetInfo.VideoWallPresetOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
        }
        internal ClientProxy.VideoWallPresetInfo UpdateVideoWallPreset(ClientProxy.VideoWallPresetInfo videoWallPresetInfo)
        {
            ClientProxy.VideoWallPresetInfo receipt = null;
            try
            {
                // The preset is identified only by videoWallPresetInfo.Id; no wall id is passed.
                receipt = CallWithRetry(() => ServiceClient.UpdateVideoWallPreset(videoWallPresetInfo.Id, videoWallPresetInfo.Name, videoWallPresetInfo.Description, videoWallPresetInfo.VideoWallPresetOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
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
                // Returns nothing, so the caller sees success only as the absence of an exception.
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

        internal ClientProxy.MonitorInfo[] QueryMonitors(string videoWallId)
        {
            try
            {
                // Monitors use the ClientProxy types, like walls and wall presets, while monitor
                // presets, layouts, views and view items below use the Proxy types.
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
        internal ClientProxy.MonitorInfo QueryMonitorById(string monitorId)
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
        internal ClientProxy.MonitorInfo QueryMonitorByName(string videoWallName, string monitorName)
        {
            try
            {
                // Looked up by wall name plus monitor name here, but by monitor id alone in
                // QueryMonitorById.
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
        internal ClientProxy.MonitorInfo CreateMonitor(string videoWallId, ClientProxy.MonitorInfo monitorInfo)
        {
            ClientProxy.MonitorInfo receipt = null;
            try
            {
                // Only name, description and options are sent; the monitor's ViewId is not part of
                // creation.
                receipt = CallWithRetry(() => ServiceClient.CreateMonitor(videoWallId, monitorInfo.Name, monitorInfo.Description, monitorInfo.MonitorOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
        }
        internal ClientProxy.MonitorInfo UpdateMonitor(ClientProxy.MonitorInfo monitorInfo)
        {
            ClientProxy.MonitorInfo receipt = null;
            try
            {
                // Update also sends monitorInfo.ViewId, which CreateMonitor does not, so the view
                // reference goes along with the other fields.
                receipt = CallWithRetry(() => ServiceClient.UpdateMonitor(monitorInfo.Id, monitorInfo.Name, monitorInfo.Description, monitorInfo.ViewId, monitorInfo.MonitorOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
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
        internal ClientProxy.MonitorInfo ApplyLayout(string monitorId, string layoutId)
        {
            ClientProxy.MonitorInfo receipt = null;
            try
            {
                // Returns the monitor as the service reports it after the layout id is applied.
                receipt = CallWithRetry(() => ServiceClient.ApplyLayout(monitorId, layoutId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
        }
        internal ClientProxy.MonitorInfo ApplyCamerasToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition)
        {
            ClientProxy.MonitorInfo receipt = null;
            try
            {
                // fromPosition and both arrays are forwarded exactly as given; this client does no
                // range or null check on them.
                receipt = CallWithRetry(() => ServiceClient.ApplyCamerasToMonitorView(monitorId, cameras, cameraGroups, fromPosition));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
        }
        internal ClientProxy.MonitorInfo ApplyCamerasAndLayoutToMonitorView(string monitorId, string[] cameras, string[] cameraGroups, int fromPosition, string layoutId)
        {
            ClientProxy.MonitorInfo receipt = null;
            try
            {
                // Same as ApplyCamerasToMonitorView, with a layout id added to the single service
                // request.
                receipt = CallWithRetry(() => ServiceClient.ApplyCamerasAndLayoutToMonitorView(monitorId, cameras, cameraGroups, fromPosition, layoutId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
        }
        internal ClientProxy.MonitorInfo ApplyViewItemXmlsToMonitorView(string monitorId, string[] viewItemXmls, int fromPosition)
        {
            ClientProxy.MonitorInfo receipt = null;
            try
            {
                // Each array element is a view item XML string sent as is, placed starting at
                // fromPosition.
                receipt = CallWithRetry(() => ServiceClient.ApplyViewItemXmlsToMonitorView(monitorId, viewItemXmls, fromPosition));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
        }

        internal Proxy.MonitorPresetInfo[] QueryMonitorPresets(string monitorId)
        {
            try
            {
                return CallWithRetry<Proxy.MonitorPresetInfo[]>(() => ServiceClient.QueryMonitorPresets(monitorId));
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
        internal Proxy.MonitorPresetInfo QueryMonitorPresetByName(string monitorId, string videoWallPresetName)
        {
            try
            {
                // The videoWallPresetName argument is forwarded as the preset name under the given
                // monitor.
                return CallWithRetry<Proxy.MonitorPresetInfo>(() => ServiceClient.QueryMonitorPresetByName(monitorId, videoWallPresetName));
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
        internal Proxy.MonitorPresetInfo UpdateMonitorPreset(Proxy.MonitorPresetInfo monitorPresetInfo)
        {
            try
            {
                // Only Id and DefinitionXml are sent, so other fields of monitorPresetInfo do not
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

        internal Proxy.ViewLayoutInfo[] QueryViewLayouts(string parentId)
        {
            try
            {
                // Layouts are listed under parentId; QueryViewLayout below narrows this to one
                // layout name under the same parent.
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
        internal Proxy.ViewLayoutInfo QueryViewLayout(string parentId, string viewLayoutName)
        {
            try
            {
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

        internal Proxy.ViewInfo[] QueryViews(string viewGroupId)
        {
            try
            {
                // Views are listed per view group id, the same id CreateView takes as its first
                // argument.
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
        internal Proxy.ViewInfo QueryViewById(string viewId)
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
        internal Proxy.ViewInfo QueryViewByName(string parentId, string viewName)
        {
            try
            {
                // A lookup by name needs the parent id too, since only the name and parent reach
                // the service.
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
        internal Proxy.ViewInfo CreateView(string viewGroupId, Proxy.ViewInfo viewInfo)
        {
            Proxy.ViewInfo receipt = null;
            try
            {
                // Unlike the wall and monitor create calls, the view's DefinitionXml is sent along
                // with name, description and options.
                receipt = CallWithRetry(() => ServiceClient.CreateView(viewGroupId, viewInfo.Name, viewInfo.Description, viewInfo.DefinitionXml, viewInfo.ViewOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
        }
        internal Proxy.ViewInfo UpdateView(Proxy.ViewInfo viewInfo)
        {
            Proxy.ViewInfo receipt = null;
            try
            {
                // Sends the same fields as CreateView, with the view's Id in place of the group
                // id.
                receipt = CallWithRetry(() => ServiceClient.UpdateView(viewInfo.Id, viewInfo.Name, viewInfo.Description, viewInfo.DefinitionXml, viewInfo.ViewOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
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
        internal Proxy.ViewInfo ClearView(string viewId)
        {
            Proxy.ViewInfo receipt = null;
            try
            {
                // Returns the view as the service reports it after clearing.
                receipt = CallWithRetry(() => ServiceClient.ClearView(viewId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
        }
        internal Proxy.ViewInfo ApplyViewToView(string sourceViewId, string destinationViewId)
        {
            Proxy.ViewInfo receipt = null;
            try
            {
                // Argument order matters: the first id is the source and the second the
                // destination.
                receipt = CallWithRetry(() => ServiceClient.ApplyViewToView(sourceViewId, destinationViewId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
        }

        internal Proxy.ViewItemInfo[] QueryViewItems(string viewId)
        {
            try
            {
                // Lists the items of one view; each ViewItemInfo carries the DefinitionXml that
                // UpdateViewItem later sends back.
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
        internal Proxy.ViewItemInfo QueryViewItem(string viewItemId)
        {
            Proxy.ViewItemInfo receipt = null;
            try
            {
                // The service operation is QueryViewItemById, although this wrapper is named
                // QueryViewItem.
                receipt = CallWithRetry(() => ServiceClient.QueryViewItemById(viewItemId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
        }
        internal Proxy.ViewItemInfo UpdateViewItem(Proxy.ViewItemInfo viewItemInfo)
        {
            Proxy.ViewItemInfo receipt = null;
            try
            {
                // Only Id, DefinitionXml and ViewItemOptions are sent.
                receipt = CallWithRetry(() => ServiceClient.UpdateViewItem(viewItemInfo.Id, viewItemInfo.DefinitionXml, viewItemInfo.ViewItemOptions));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
        }
        internal Proxy.ViewItemInfo ClearViewItem(string viewItemId)
        {
            Proxy.ViewItemInfo receipt = null;
            try
            {
                // Returns the item as the service reports it after clearing, so its state can be
                // read without a second QueryViewItem call.
                receipt = CallWithRetry(() => ServiceClient.ClearViewItem(viewItemId));
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw HandleException(ex);
            }
            return receipt;
        }
        internal void ChangeViewItemId(string existingId, string newId)
        {
            try
            {
                // The two ids are forwarded in this order: the current id first, then the new one.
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
