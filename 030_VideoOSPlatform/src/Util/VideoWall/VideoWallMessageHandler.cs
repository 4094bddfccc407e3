using System;
using VideoOS.Platform.Proxy.ConfigApi;

namespace VideoOS.Platform.Util.VideoWall
{
    /// <summary>
    /// This class handles the registration and handling of VideoWall messages. 
    /// </summary>
    internal class VideoWallMessageHandler
    {
        /// <summary>
        /// Holds the registration handles returned by RegisterReceiver; Close needs exactly these
        /// objects to unregister, so they must be kept for the handler's lifetime.
        /// </summary>
        private System.Collections.Generic.List<object> messageRegistrations = new System.Collections.Generic.List<object>();

        /// <summary>
        /// Constructer registers all the messages and their callbacks
        /// </summary>
        internal VideoWallMessageHandler()
        {
            // Each message ID gets its own receiver, and every registration is added to the list
            // so that Close can undo all of them.
            messageRegistrations.Add(EnvironmentManager.Instance.RegisterReceiver(
                VideoWallPresetActivateHandler, 
                new VideoOS.Platform.Messaging.MessageIdFilter("Control.VideoWallPresetActivateCommand")));
            messageRegistrations.Add(EnvironmentManager.Instance.RegisterReceiver(
                VideoWallSetLayoutAndDevicesHandler,
                new VideoOS.Platform.Messaging.MessageIdFilter("Control.VideoWallSetLayoutAndCamerasCommand")));
            messageRegistrations.Add(EnvironmentManager.Instance.RegisterReceiver(
                VideoWallShowTextHandler,
                new VideoOS.Platform.Messaging.MessageIdFilter("Control.VideoWallShowTextCommand")));
            messageRegistrations.Add(EnvironmentManager.Instance.RegisterReceiver(
                VideoWallSetLayoutHandler,
                new VideoOS.Platform.Messaging.MessageIdFilter("Control.VideoWallSetLayoutCommand")));
            messageRegistrations.Add(EnvironmentManager.Instance.RegisterReceiver(
                VideoWallApplyXmlHandler,
                new VideoOS.Platform.Messaging.MessageIdFilter("Control.VideoWallApplyXmlCommand")));
            messageRegistrations.Add(EnvironmentManager.Instance.RegisterReceiver(
                VideoWallRemoveDevicesHandler,
                new VideoOS.Platform.Messaging.MessageIdFilter("Control.VideoWallRemoveCamerasCommand")));
            messageRegistrations.Add(EnvironmentManager.Instance.RegisterReceiver(
                VideoWallSetDevicesHandler,
                new VideoOS.Platform.Messaging.MessageIdFilter("Control.VideoWallSetCamerasCommand")));
        }

        /// <summary>
        /// Close unregisters the handling of messages
        /// </summary>
        internal void Close()
        {
            // Every stored registration is unregistered, then the list is cleared, so a second
            // Close call finds nothing to unregister.
            foreach (var messageRegistration in messageRegistrations)
            {
                EnvironmentManager.Instance.UnRegisterReceiver(messageRegistration);
            }
            messageRegistrations.Clear();
        }

        /// <summary>
        /// Callback that handles the VideoWallPresetActivateCommand message by calling VideoWallPreset.Activate.
        /// <para>Destination must be set with a MonitorPresetFQTD.</para>
        /// </summary>
        /// <param name="message">VideoWallPresetActivateCommand message.</param>
        /// <param name="dest">Destination set with a MonitorPresetFQTD</param>
        /// <param name="source">Not interesting in this context</param>
        /// <returns>always null</returns>
        private object VideoWallPresetActivateHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            // Unlike the other handlers, this one never reads message.Data, so the destination is
            // the only input that needs checking.
            if (dest == null)
            {
                EnvironmentManager.Instance.Log(true, "VideoWallMessageHandler", "VideoWallPresetActivateCommand needs the destination set to a MonitorPresetFQTD");
                return null;
            }

            // The destination FQID is resolved to a configuration item path and wrapped, so that
            // the preset can be built from its configuration item.
            var pathWrapper = new ConfigurationApiItemWrapper(dest.ServerId, new ConfigurationItemPath(dest).Path);
            var videoWallPreset = new VideoOS.Platform.ConfigurationItems.VideoWallPreset(dest.ServerId, pathWrapper.ConfigurationItem);
            videoWallPreset.Activate();

            return null;
        }

        /// <summary>
        /// Callback that handle the VideoWallSetLayoutAndCamerasCommand message to add a new layout with camera in a specific position.
        /// </summary>
        /// <param name="message">VideoWallSetLayoutAndCamerasCommand that represents a set camera command to a specific position.</param>
        /// <param name="dest">Destination set with a MonitorFQTD</param>
        /// <param name="source">Not interesting in this context</param>
        /// <returns>always null</returns>
        private object VideoWallSetLayoutAndDevicesHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            // A message whose Data has a different type is dropped without logging; only missing
            // fields inside correctly typed data are logged.
            var data = message.Data as VideoOS.Platform.Messaging.VideoWallSetLayoutAndCamerasCommandData;
            if (data == null)
                return null;
            if (dest == null || data.CameraFQIDList == null || data.LayoutFQID == null)
            {
                EnvironmentManager.Instance.Log(true, "VideoWallMessageHandler", "VideoWallSetLayoutAndCamerasCommand data cannot contain null fields the LayoutFQID, CameraFQIDList, or SendMessage destination");
                return null;
            }

            var pathWrapper = new ConfigurationApiItemWrapper(dest.ServerId, new ConfigurationItemPath(dest).Path);
            var monitor = new VideoOS.Platform.ConfigurationItems.Monitor(dest.ServerId, pathWrapper.ConfigurationItem);

            // Each camera FQID becomes a configuration item path, and list order is kept. An empty
            // list gives an empty collection, which is still sent.
            var cameraPaths = new System.Collections.ObjectModel.Collection<string>();
            foreach (var cameraFromMessage in data.CameraFQIDList)
            {
                cameraPaths.Add(new ConfigurationItemPath(cameraFromMessage).Path);
            }

            // The layout, the starting position and the cameras are all set on one task, so a
            // single Execute call applies them together.
            var task = monitor.ApplyCamerasAndLayout();
            task.LayoutPath = new ConfigurationItemPath(data.LayoutFQID).Path;
            task.BeginPosition = data.Position;
            task.CameraPaths = cameraPaths;

            var done = task.Execute();
            // Anything other than Complete is only logged with its error code; the sender gets no
            // failure report because the handler always returns null.
            if (done.State != VideoOS.Platform.ConfigurationItems.ServerTask.StateEnum.Completed)
            {
                EnvironmentManager.Instance.Log(false, "VideoWallSetLayoutAndDevicesHandler", "Unable to set layout and cameras:" + done.ErrorCode);
            }

            return null;
        }

        /// <summary>
        /// Callback that handle the VideoWallSetCamerasCommand message to set a camera in a specific position.
        /// </summary>
        /// <param name="message">VideoWallSetCamerasCommand that represents a set camera command to a specific position.</param>
        /// <param name="dest">Destination set with a MonitorFQTD</param>
        /// <param name="source">Not interesting in this context</param>
        /// <returns>always null</returns>
        private object VideoWallSetDevicesHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            var data = message.Data as VideoOS.Platform.Messaging.VideoWallSetCamerasCommandData;
            if (data == null)
                return null;
            if (dest == null || data.CameraFQIDList == null)
            {
                EnvironmentManager.Instance.Log(true, "VideoWallMessageHandler", "VideoWallSetCamerasCommandData data cannot contain null fields the CameraFQIDList, or SendMessage destination");
                return null;
            }

            var pathWrapper = new ConfigurationApiItemWrapper(dest.ServerId, new ConfigurationItemPath(dest).Path);
            var monitor = new VideoOS.Platform.ConfigurationItems.Monitor(dest.ServerId, pathWrapper.ConfigurationItem);

            var cameraPaths = new System.Collections.ObjectModel.Collection<string>();
            foreach (var cameraFromMessage in data.CameraFQIDList)
            {
                cameraPaths.Add(new ConfigurationItemPath(cameraFromMessage).Path);
            }

            // Unlike the layout-and-cameras handler, no layout path is set here, so only the
            // cameras are placed, starting at Position.
            var task = monitor.ApplyCameras();
            task.BeginPosition = data.Position;
            task.CameraPaths = cameraPaths;

            var done = task.Execute();
            if (done.State != VideoOS.Platform.ConfigurationItems.ServerTask.StateEnum.Completed)
            {
                // This log uses the same source and text as the layout-and-cameras handler, so the
                // two failures look alike in the log.
                EnvironmentManager.Instance.Log(false, "VideoWallSetLayoutAndDevicesHandler", "Unable to set layout and cameras:" + done.ErrorCode);
            }

            return null;
        }

        /// <summary>
        /// Callback that handle the VideoWallSetLayoutCommand message to apply a layout.
        /// </summary>
        /// <param name="message">VideoWallSetLayoutCommand that represents a set layout command.</param>
        /// <param name="dest">Destination set with a MonitorFQTD</param>
        /// <param name="source">Not interesting in this context</param>
        /// <returns>always null</returns>
        private object VideoWallSetLayoutHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            var data = message.Data as VideoOS.Platform.Messaging.VideoWallSetLayoutCommandData;
            if (data == null)
                return null;

            if (dest == null || data.LayoutFQID == null)
            {
                EnvironmentManager.Instance.Log(true, "VideoWallMessageHandler", "VideoWallSetLayoutCommandData data cannot contain null fields the LayoutFQID or SendMessage destination");
                return null;
            }

            var pathWrapper = new ConfigurationApiItemWrapper(dest.ServerId, new ConfigurationItemPath(dest).Path);
            var monitor = new VideoOS.Platform.ConfigurationItems.Monitor(dest.ServerId, pathWrapper.ConfigurationItem);
            // The layout is applied directly on the monitor, with no server task whose state could
            // be checked.
            monitor.ApplyLayout(new ConfigurationItemPath(data.LayoutFQID).Path);

            return null;
        }

        /// <summary>
        /// Callback that handle the VideoWallShowTextCommand message.
        /// </summary>
        /// <param name="message">VideoWallShowTextCommand that represents a show text command.</param>
        /// <param name="dest">Destination set with a monitor FQID</param>
        /// <param name="source">Not interesting in this context</param>
        /// <returns>always null</returns>
        private object VideoWallShowTextHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            var data = message.Data as VideoOS.Platform.Messaging.VideoWallShowTextCommandData;
            if (data == null)
                return null;

            // Text and Position are passed on without any check; only a missing destination is
            // rejected.
            if (dest == null)
            {
                EnvironmentManager.Instance.Log(true, "VideoWallMessageHandler", "VideoWallShowTextCommand needs to be send with the destination of the monitorFQID");
                return null;
            }


            var pathWrapper = new ConfigurationApiItemWrapper(dest.ServerId, new ConfigurationItemPath(dest).Path);
            var monitor = new VideoOS.Platform.ConfigurationItems.Monitor(dest.ServerId, pathWrapper.ConfigurationItem);

            var layoutPath = "";
            // The layout path is built from the Layout kind and an empty Guid rather than from an
            // actual layout in the message.
            layoutPath = new ConfigurationItemPath(ConfigurationApiClassConverter.ConvertToItemType(Kind.Layout), Guid.Empty).Path;

            var task = monitor.ApplyTextAndLayout();
            task.LayoutPath = layoutPath;
            task.BeginPosition = data.Position;
            task.TextMessage = data.Text;

            var done = task.Execute();
            if (done.State != VideoOS.Platform.ConfigurationItems.ServerTask.StateEnum.Completed)
            {
                EnvironmentManager.Instance.Log(false, "VideoWallShowTextHandler", "Unable to set text:" + done.ErrorCode);
            }

            return null;
        }

        /// <summary>
        /// Callback that handle the VideoWallRemoveCamerasCommand message to remove a camera from the VideoWall.
        /// </summary>
        /// <param name="message">VideoWallRemoveCamerasCommand that represents a remove cameras command.</param>
        /// <param name="dest">Destination set with a MonitorFQTD</param>
        /// <param name="source">Not interesting in this context</param>
        /// <returns>always null</returns>
        private object VideoWallRemoveDevicesHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            // A null CameraFQIDList is rejected, but an empty list still goes on to RemoveCameras.
            var data = message.Data as VideoOS.Platform.Messaging.VideoWallRemoveCamerasCommandData;
            if (data == null)
                return null;
            if (dest == null || data.CameraFQIDList == null)
            {
                EnvironmentManager.Instance.Log(true, "VideoWallMessageHandler", "VideoWallRemoveCamerasCommandData data cannot contain null fields the CameraFQIDList, or SendMessage destination");
                return null;
            }

            var pathWrapper = new ConfigurationApiItemWrapper(dest.ServerId, new ConfigurationItemPath(dest).Path);
            var monitor = new VideoOS.Platform.ConfigurationItems.Monitor(dest.ServerId, pathWrapper.ConfigurationItem);
            var cameraPaths = new System.Collections.ObjectModel.Collection<string>();
            foreach (var cameraFromMessage in data.CameraFQIDList)
            {
                cameraPaths.Add(new ConfigurationItemPath(cameraFromMessage).Path);
            }
            // The camera paths are joined into one separator string, because RemoveCameras takes a
            // single string argument here.
            monitor.RemoveCameras(ConfigurationApiUtil.ToSeparatorString(cameraPaths), "");

            return null;
        }

        /// <summary>
        /// Callback that handle the VideoWallApplyXmlCommand message to add a new layout or a new camera with a specific position by send an XML.
        /// </summary>
        /// <param name="message">VideoWallApplyXmlCommand that holds the view items XML and the position.</param>
        /// <param name="dest">Destination set with a MonitorFQTD</param>
        /// <param name="source">Not interesting in this context</param>
        /// <returns>always null</returns>
        private object VideoWallApplyXmlHandler(VideoOS.Platform.Messaging.Message message, FQID dest, FQID source)
        {
            var messageData = message.Data as VideoOS.Platform.Messaging.VideoWallApplyXmlCommandData;
            if (messageData == null)
                return null;

            if (dest == null || messageData.Xml == null)
            {
                EnvironmentManager.Instance.Log(true, "VideoWallMessageHandler", "VideoWallApplyXmlCommandData data cannot contain null fields the Xml, or SendMessage destination");
                return null;
            }

            var pathWrapper = new ConfigurationApiItemWrapper(dest.ServerId, new ConfigurationItemPath(dest).Path);
            var monitor = new VideoOS.Platform.ConfigurationItems.Monitor(dest.ServerId, pathWrapper.ConfigurationItem);
            var task = monitor.ApplyViewItemsXml();
            // If the monitor returns no task, the message is dropped without any log entry.
            if (task == null)
                return null;
            task.BeginPosition = messageData.Position;
            task.ViewItemsXml = messageData.Xml;
            var done = task.Execute();
            if (done.State != VideoOS.Platform.ConfigurationItems.ServerTask.StateEnum.Completed)
            {
                EnvironmentManager.Instance.Log(false, "VideoWallApplyXmlHandler", "Unable to set XML:" + done.ErrorCode);
            }

            return null;
        }
    }
}
