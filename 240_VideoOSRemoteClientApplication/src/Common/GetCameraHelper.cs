using System;
using VideoOS.RemoteClient.Application.Controllers.ApplicationController;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.Shared.ServerAPI;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.Common
{
    /// <summary>
    /// Static class that provides access to smart search camera by device id
    /// </summary>
    public static class GetCameraHelper
    {
        /// <summary>
        /// Gets the camera.
        /// </summary>
        /// <param name="applicationController">The application controller.</param>
        /// <param name="cameraId">The camera identifier.</param>
        /// <returns>SmartSearchCamera</returns>
        public static Camera GetCamera([NotNull] IApplicationController applicationController, Guid cameraId)
        {
            // Fails fast on a missing controller, before the chained lookup through
            // SystemInformation and ServerConfiguration can dereference it.
            ValidationExtensions.NullCheck(applicationController, nameof(applicationController));
            Camera currentCamera = applicationController.SystemInformation.ServerConfiguration.GetCamera(cameraId);
            // An unknown camera id yields null rather than an exception, so callers must handle a
            // null result.
            if (currentCamera != null)
            {
                // The offline check must come first: OfflineSmartSearchCamera keeps the
                // IOfflineDevice members (database paths, password, source id, type) that a plain
                // SmartSearchCamera wrapper would drop.
                if (currentCamera is OfflineCamera offlineCamera)
                {
                    return new OfflineSmartSearchCamera(offlineCamera);
                }
                else
                {
                    // Every camera handed to smart search is wrapped, so its panoramic and Ipix
                    // settings always report dewarping as disabled.
                    return new SmartSearchCamera(currentCamera);
                }
            }
            return null;
        }
    }

    /// <summary>
    /// Camera with overwritten definition of IpixSettings and IpixEnabled property
    /// Smart Search does not support IPix according to server team.
    /// </summary>
    public class SmartSearchCamera : Camera
    {
        /// <summary>
        /// Gets the Panoramic settings for Camera.
        /// </summary>
        /// <value>Panoramic Lens</value>
        public override PanoramicLens PanoramicLensSettings
        {
            // We should not use IPix on Smart Search this method is to disable it on Smart Search
            get { return new SmartSearchPanoramicLens(base.PanoramicLensSettings); }
        }
        /// <summary>
        /// Gets the Ipix settings for Camera.
        /// </summary>
        /// <value>Ipix Lens</value>
        public override Ipix IpixSettings
        {
            // We should not use IPix on Smart Search this method is to disable it on Smart Search
            get { return new SmartSearchIpix(base.IpixSettings); }
        }
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartSearchCamera"/> class.
        /// </summary>
        /// <param name="camera">The camera.</param>
        public SmartSearchCamera(Camera camera)
            : base(camera, camera.ServerId)
        { }
    }

    /// <summary>
    /// Camera with overwritten definition of IpixSettings and IpixEnabled property
    /// Smart Search does not support IPix according to server team.
    /// </summary>
    public class OfflineSmartSearchCamera : SmartSearchCamera, IOfflineDevice
    {
        /// <summary>
        /// Holds the same offline camera passed to the base constructor; the IOfflineDevice members
        /// forward to it instead of copying its values.
        /// </summary>
        readonly IOfflineDevice _offlineDevice;
        /// <summary>
        /// Gets the pathes to database.
        /// </summary>
        public System.Collections.Generic.List<string> DatabasePaths { get { return _offlineDevice.DatabasePaths; } }
        /// <summary>
        /// Gets the database password.
        /// </summary>
        public string Password { get { return _offlineDevice.Password; } }

        /// <summary>
        /// Gets the id of the export which assigned user defined id to the database.
        /// </summary>
        public Guid SourceId { get { return _offlineDevice.SourceId; } }
        /// <summary>
        /// Gets the type of database.
        /// </summary>
        public VideoOS.Common.Proxy.Server.OfflineDatabaseType DatabaseType { get { return _offlineDevice.DatabaseType; } }

        /// <summary>
        /// The base constructor runs before the null check in this body, so a null argument fails
        /// in SmartSearchCamera when it reads camera.ServerId, not in the check below.
        /// </summary>
        public OfflineSmartSearchCamera(OfflineCamera offlineCamera)
            :base(offlineCamera)
        {
            ValidationExtensions.NullCheck(offlineCamera, nameof(offlineCamera));
            // Keeps the offline camera so the forwarding properties read its current values on
            // each call.
            _offlineDevice = offlineCamera;
        }
    }
    /// <summary>
    /// Overwrites the boolean properties for Panoramic Lens to false because they are not allowed to use.
    /// </summary>
    public class SmartSearchPanoramicLens : PanoramicLens
    {
        /// <summary>
        /// Is Panoramic Lens enabled (always false for smart search)
        /// </summary>
        public override bool PanoramicLensEnabled { get { return false; } }
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartSearchPanoramicLens"/> class.
        /// </summary>
        /// <param name="lens">The lens.</param>
        public SmartSearchPanoramicLens(PanoramicLens lens)
            : base(lens)
        {}
    }

    /// <summary>
    /// Overwrites the IpixEnabled property for Ipix to false.
    /// </summary>
    public class SmartSearchIpix : Ipix
    {
        /// <summary>
        /// Is Ipix enabled (always false for smart search)
        /// </summary>
        public override bool IpixEnabled { get { return false; } }
        /// <summary>
        /// Initializes a new instance of the <see cref="SmartSearchIpix"/> class.
        /// </summary>
        /// <param name="ipix">The ipix.</param>
        public SmartSearchIpix(Ipix ipix)
            : base(ipix)
        {}
    }
}
