/*
 * Connects the platform media service's multicast requests to the application's server command
 * controller and supplies decoder settings. A device's multicast configuration is applied by
 * ChangeMulticastConfiguration followed by FireMulticastConfigDone, either at once in
 * SetupMulticast when registration already returns an address, or later when MulticastConfigEvent
 * fires. The constructor subscribes to that event and Dispose unsubscribes, so the instance should
 * be disposed to stop the controller from calling into it.
 */
using System;
using System.Globalization;

using VideoOS.Platform;
using VideoOS.Platform.Common;
using VideoOS.Platform.Common.Util;

using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.RemoteClient.Application.Controllers;
using VideoOS.RemoteClient.Application.Controllers.ControllerManager;
using VideoOS.RemoteClient.Application.Managers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.DRARIVEL.Manager
{
    internal class SCInternalMediaService : InternalMediaServiceCommon, IDisposable
    {
        [NotNull]
        private IControllerManager _controllerManager;

        #region override ...

        /// <summary>
        /// Gets decoder implementation.
        /// </summary>
        /// <returns></returns>
        public override string GetDecoderImplementation()
        {
            return MediaCommonUtility.GetDecoderImplementation();
        }

        /// <summary>
        /// Gets max decoder threads.
        /// </summary>
        /// <param name="activeStreams"></param>
        /// <returns></returns>
        public override string GetDecoderThreads(int activeStreams)
        {
            // The activeStreams argument is not used; the count comes from VideoQualityManager as
            // invariant-culture text.
            return VideoQualityManager.GetThreadMaxThreads().ToString(CultureInfo.InvariantCulture);
        }

        public override string IsRemovableMasksLifted(FQID fqid)
        {
            // Returns the text "true" or "false" from the global privacy mask state, the same for
            // every fqid.
            return Application.ControllerManager.ApplicationController.PrivacyMaskManager.IsRemovableMasksLifted ? "true" : "false";
        }

        public override Guid OnLiveDisconnectMulticast(FQID fqid)
        {
            Guid id = fqid.ObjectId;

            // Important for multicast that we give the server a chance to respond to unregister
            // Note: this method will be called for each connection when used in an multi channel dialog e.g. matrix
            _controllerManager.ServerCommandController.UnregisterMulticastDevice(fqid.ObjectId);
            _controllerManager.ServerCommandController.ProcessDeletedMulticastDevices();

            // The returned Guid is the device's ObjectId, the same id that was unregistered.
            return id;
        }

        #endregion override ...

        public SCInternalMediaService([NotNull] IControllerManager controllerManager)
        {
            // Checked first because the constructor immediately dereferences the controller to
            // subscribe to its event.
            controllerManager.NullCheck();
            _controllerManager = controllerManager;

            // Subscribe to multicast events
            _controllerManager.ServerCommandController.MulticastConfigEvent += ServerCommandController_MulticastConfigEvent;
        }

        public void Dispose()
        {
            // Unsubscribing before DisposeFactory means events raised afterwards no longer reach
            // this instance.
            _controllerManager.ServerCommandController.MulticastConfigEvent -= ServerCommandController_MulticastConfigEvent;

            DisposeFactory();
        }

        /// <summary>
        /// Starts multicast.
        /// </summary>
        /// <param name="deviceFqid">device to be started</param>
        /// <returns>true if successful</returns>
        public override bool SetupMulticast(FQID deviceFqid)
        {
            _controllerManager.ServerCommandController.RegisterMulticastDevice(deviceFqid.ObjectId, out string ipAddress, out int port, out int ssrc, out string privacyMask, out int privacyMaskVersion);
            // With a null or empty address nothing is applied here; the event handler below
            // applies the configuration if the event is later raised for this device.
            if (!string.IsNullOrEmpty(ipAddress))
            {
                ChangeMulticastConfiguration(deviceFqid.ObjectId, ipAddress, port, ssrc, privacyMask, privacyMaskVersion);
                FireMulticastConfigDone(deviceFqid.ObjectId);
            }

            // Initiate Register multicast with Media Server
            _controllerManager.ServerCommandController.ProcessNewMulticastDevices();

            // True is returned whether or not an address was obtained.
            return true;
        }

        private void ServerCommandController_MulticastConfigEvent(object sender, ServerCommandController.MulticastConfigEventArgs e)
        {
            // Same two steps, in the same order, as in SetupMulticast.
            ChangeMulticastConfiguration(e.DeviceId, e.IPAddress, e.Port, e.SSRC, e.PrivacyMask, e.PrivacyMaskVersion);
            FireMulticastConfigDone(e.DeviceId);
        }
	}
}
