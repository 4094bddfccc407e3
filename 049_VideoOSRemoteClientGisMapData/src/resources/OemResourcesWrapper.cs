/*
 * Exposes a lazily built table that maps ten fixed camera icon identifiers to the first ten map
 * camera icons supplied by the OEM resource controller.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.GisMapData.resources
{
    public class OemResourcesWrapper
    {
        public static IDictionary<Guid, ImageSource> CameraIcons => _cameraIcons.Value;
        /// <summary>
        /// Lazy runs the factory once, on the first access to CameraIcons, and every later access
        /// returns the same dictionary instance.
        /// </summary>
        private static readonly Lazy<Dictionary<Guid, ImageSource>> _cameraIcons = new Lazy<Dictionary<Guid, ImageSource>>(() =>
        {
            // Building is all or nothing. If any icon lookup throws, for example ElementAt on a
            // list with fewer than ten icons, the partial result is dropped.
            try
            {
                return new Dictionary<Guid, ImageSource>
                {
                    { new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F0}"), OemResourceController.Instance.MapCameraIcons.ElementAt(0) },
                    { new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F1}"), OemResourceController.Instance.MapCameraIcons.ElementAt(1) },
                    { new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F2}"), OemResourceController.Instance.MapCameraIcons.ElementAt(2) },
                    { new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F3}"), OemResourceController.Instance.MapCameraIcons.ElementAt(3) },
                    { new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F4}"), OemResourceController.Instance.MapCameraIcons.ElementAt(4) },
                    { new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F5}"), OemResourceController.Instance.MapCameraIcons.ElementAt(5) },
                    { new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F6}"), OemResourceController.Instance.MapCameraIcons.ElementAt(6) },
                    { new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F7}"), OemResourceController.Instance.MapCameraIcons.ElementAt(7) },
                    { new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F8}"), OemResourceController.Instance.MapCameraIcons.ElementAt(8) },
                    { new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F9}"), OemResourceController.Instance.MapCameraIcons.ElementAt(9) },
                };
            }
            catch
            {
                // ignored
            }
            // Because the factory never throws, this empty dictionary is what Lazy caches. After a
            // failure, every lookup misses for the rest of the process.
            return new Dictionary<Guid, ImageSource>();
        });
    }
}
