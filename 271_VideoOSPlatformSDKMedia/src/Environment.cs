/*
 * Installs an SDK-backed media service and implements its decoder, privacy-mask and multicast
 * hooks. Initialize sets the shared InternalMediaService instance once, and later calls go to
 * SDKInternalMediaService. Decoder settings are passed on to MediaCommonUtility. Multicast work
 * goes through a MulticastManager per server. Setup takes the configuration straight from
 * registration or from a one-time event, and disconnect unregisters the camera's device.
 */
using System;
using VideoOS.Platform.Common;
using VideoOS.Platform.Common.Util;
using VideoOS.Platform.SDK.Config;
using VideoOS.Platform.SDK.Media;
using VideoOS.Platform.SDK.Multicast;
using VideoOS.Platform.SDK.Platform;

namespace VideoOS.Platform.SDK.Media
{
    /// <summary>
    /// This class initializes a SDK implementation of the Live classes
    /// </summary>
    public class Environment
    {
        /// <summary>
        /// Initializes the environment, by setting internal variables to be the SDK implementation
        /// </summary>
        public static void Initialize()
        {
            // The current instance is replaced only while it reports not initialized, so repeated
            // calls keep an already set-up service.
            if (!VideoOS.Platform.Util.InternalMediaService.Instance.Initialized)
                VideoOS.Platform.Util.InternalMediaService.Instance = new SDKInternalMediaService();
        }
    }

    internal class SDKInternalMediaService : InternalMediaServiceCommon
    {
        public override string GetDecoderImplementation()
        {
            return MediaCommonUtility.GetDecoderImplementation();
        }

        public override string GetDecoderThreads(int activeStreams)
        {
            return MediaCommonUtility.GetDecoderThreads(activeStreams);
        }

        public override string IsRemovableMasksLifted(FQID fqid)
        {
            // The flag from the server's user context comes back as the text "true" or "false".
            return fqid.ServerId.UserContext.PrivacyMaskLifted?"true":"false";
        }

        public override Guid OnLiveDisconnectMulticast(FQID fqid)
        {
            // This stays Guid.Empty when the server has no system info, so the caller can tell
            // that nothing was disconnected.
            Guid objectId = Guid.Empty;

            ISystemInfo systemInfo = ((SDKConfiguration)fqid.ServerId.UserContext.Configuration).FindSystemInfo(fqid.ServerId, false);
            if (systemInfo != null)
            {
                ICamera camera = systemInfo.Cameras[fqid.ObjectId];

                objectId = fqid.ObjectId;

                MulticastManager multiCastManager = MulticastController.GetOrCreateMulticastManager(fqid.ServerId);
                multiCastManager.UnregisterDevice(camera.Recorder, fqid.ObjectId);

                // The device is unregistered first, and then the manager handles the deleted
                // devices of that recorder.
                multiCastManager.ProcessDeletedMulticastDevices(camera.Recorder);
            }

            return objectId;
        }

        public override bool SetupMulticast(FQID deviceFqid)
        {
            ISystemInfo systemInfo = ((SDKConfiguration)deviceFqid.ServerId.UserContext.Configuration).FindSystemInfo(deviceFqid.ServerId, false);
            // Without system info, no multicast is set up.
            if (systemInfo == null)
                return false;

            ICamera currentCamera = systemInfo.Cameras[deviceFqid.ObjectId];

            string ip;
            int port, ssrc;
            string privacymask;
            int privacymaskversion;

            MulticastManager multiCastManager = null;

            multiCastManager = MulticastController.GetOrCreateMulticastManager(currentCamera.Recorder.ServerId);
            // The handler is subscribed before registering, so a configuration that arrives later
            // through the event is not missed.
            multiCastManager.MulticastConfigEvent += ServerCommandController_MulticastConfigEvent;
            multiCastManager.RegisterDevice(currentCamera.Recorder, currentCamera.Guid, out ip, out port, out ssrc, out privacymask, out privacymaskversion);
            // A non-empty address means the configuration was ready at registration. The handler
            // is detached and the settings are applied at once, so the event path cannot apply
            // them again.
            if (!string.IsNullOrEmpty(ip))
            {
                multiCastManager.MulticastConfigEvent -= ServerCommandController_MulticastConfigEvent;
                ChangeMulticastConfiguration(deviceFqid.ObjectId, ip, port, ssrc, privacymask, privacymaskversion);
                FireMulticastConfigDone(deviceFqid.ObjectId);
            }

            // This runs whether the configuration was applied now or is still pending.
            multiCastManager.ProcessNewMulticastDevices(currentCamera.Recorder);

            return true;
        }

        /// <summary>
        /// Applies a delayed configuration, detaches itself so it runs once per subscription, then
        /// signals that the device's setup is done.
        /// </summary>
        void ServerCommandController_MulticastConfigEvent(object sender, MulticastConfigEventArgs e)
        {
            ChangeMulticastConfiguration(e.DeviceId, e.IPAddress, e.Port, e.SSRC, e.PrivacyMask, e.PrivacyMaskVersion);
            MulticastManager multiCastManager = MulticastController.GetOrCreateMulticastManager(e.Recorder.ServerId);
            multiCastManager.MulticastConfigEvent -= ServerCommandController_MulticastConfigEvent;
            FireMulticastConfigDone(e.DeviceId);
        }
    }
}
