/*
 * Borrows a connected VMO client from the injected factory, looks up the video wall by id and
 * applies the operation named by the command's type to a preset or a monitor. Exactly one response
 * is added per call: success, fail, or the exception that stopped the operation. The client goes
 * back to the factory in finally on every path where one was obtained.
 */
using System;
using Microsoft.Extensions.Logging;

using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Command;
using Vmo = VideoOS.Management.VmoClient;

namespace VideoOS.Server.CommandHandler
{
    /// <summary>
    /// Carries out a video wall operation (from a rule or a recording server) through the
    /// server's own VMO client: a preset is activated, cameras are shown on or removed from a
    /// monitor, text is displayed. The VMO client has no call that shows a saved view on a
    /// monitor, so SetMonitorView is answered with a failure.
    /// </summary>
    internal sealed class VideoWallCommandHandler : ICommandHandler
    {
        private readonly IVmoClientFactory _vmoClientFactory;

        public VideoWallCommandHandler(IVmoClientFactory vmoClientFactory)
        {
            _vmoClientFactory = vmoClientFactory ?? throw new ArgumentNullException(nameof(vmoClientFactory));
        }

        public ICommandHandler Clone()
        {
            return this;
        }

        public void Execute(CommandBase command, object state, IResponseSink responseSink)
        {
            VideoWallCommand cmd = command as VideoWallCommand;
            if (cmd == null)
            {
                // A null command fails the cast too and throws ArgumentException.
                throw new ArgumentException("Command/Command handler type mismatch", "command");
            }

            if (responseSink == null)
            {
                throw new ArgumentNullException("responseSink");
            }

            // Tested before a client is borrowed, so this case never opens or takes a pooled
            // connection.
            if (cmd.OperationType == VideoWallOperation.SetMonitorView)
            {
                Server.Instance.Logger.LogWarning("Showing view {ViewId} on monitor {MonitorId} is not supported.", cmd.ViewId, cmd.MonitorId);
                responseSink.AddResponse(new FailResponse());
                return;
            }

            // Declared outside try so that finally can tell whether GetConnectedClient returned;
            // if that call throws, there is nothing to release.
            VmoClientsPool.VmoTimedClient client = null;
            try
            {
                client = _vmoClientFactory.GetConnectedClient();
                Vmo.VideoWall videoWall = client.ManagementServer.VideoWalls[cmd.VideoWallId];
                // Null id arrays become empty ones, so the monitor calls always receive arrays.
                Guid[] deviceIds = cmd.DeviceIds ?? new Guid[0];
                Guid[] deviceGroupIds = cmd.DeviceGroupIds ?? new Guid[0];
                // An operation type not named in a case leaves the switch without doing anything
                // and is still answered with success.
                switch (cmd.OperationType)
                {
                    case VideoWallOperation.SetPreset:
                        videoWall.VideoWallPresets[cmd.PresetId].Activate();
                        break;
                    case VideoWallOperation.SetMonitorCameras:
                        // Guid.Empty picks the overload without a layout; any other id is passed
                        // on as the layout to use.
                        if (cmd.LayoutId == Guid.Empty)
                            videoWall.Monitors[cmd.MonitorId].ActivateCameras(deviceIds, deviceGroupIds, cmd.ViewPosition);
                        else
                            videoWall.Monitors[cmd.MonitorId].ActivateCameras(deviceIds, deviceGroupIds, cmd.ViewPosition, cmd.LayoutId);
                        break;
                    case VideoWallOperation.SetMonitorText:
                        // Unlike ActivateCameras, DisplayText always receives the layout id,
                        // including Guid.Empty.
                        videoWall.Monitors[cmd.MonitorId].DisplayText(cmd.MonitorText, cmd.ViewPosition, cmd.LayoutId);
                        break;
                    case VideoWallOperation.RemoveMonitorCameras:
                        videoWall.Monitors[cmd.MonitorId].RemoveCameras(deviceIds, deviceGroupIds);
                        break;
                }
                responseSink.AddResponse(new SuccessResponse());
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception ex)
            {
                // Only the message is logged, while the whole exception goes back to the caller in
                // the response.
                Server.Instance.Logger.LogWarning("Video wall operation {Operation} failed: {ExceptionMessage}", cmd.OperationType, ex.Message);
                responseSink.AddResponse(new ExceptionResponse(ex));
            }
            finally
            {
                if (client != null)
                {
                    // Runs after success, after a caught failure and after a rethrown
                    // out-of-memory alike, so the pool gets its client back on each path.
                    _vmoClientFactory.ReleaseClient(client);
                }
            }
        }
    }
}
