/*
 * Exposes, through a lazily created singleton, a dictionary that pairs ten fixed camera icon ids
 * with the camera map icons supplied by OemResourceController, matched by position. The dictionary
 * is built once, on first access to DeviceIcons.Value. If building it throws, the error is
 * swallowed and an empty dictionary is cached instead, so callers must handle a missing key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.GisMapData.resources
{
    internal sealed class CameraOemResourcesProvider : IOemResourcesProvider
    {
        private static readonly Lazy<CameraOemResourcesProvider> Lazy = new Lazy<CameraOemResourcesProvider>(() => new CameraOemResourcesProvider());

        private static readonly Lazy<Dictionary<Guid, ImageSource>> _deviceIcons = new Lazy<Dictionary<Guid, ImageSource>>(() =>
        {
            try
            {
                IEnumerable<Guid> iconIds =
                    new List<Guid>()
                    {
                        new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F0}"),
                        new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F1}"),
                        new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F2}"),
                        new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F3}"),
                        new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F4}"),
                        new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F5}"),
                        new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F6}"),
                        new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F7}"),
                        new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F8}"),
                        new Guid("{D9B92F60-4662-4429-B933-ACC72216F9F9}"),
                    };

                // Zip stops at the shorter sequence, so with fewer than ten icons the trailing ids
                // get no entry, and icons beyond the tenth are dropped.
                var iconIdWithResources =
                    iconIds.Zip(OemResourceController.Instance.MapCameraIcons,
                    (id, content) => new { Key = id, Value = content });

                return iconIdWithResources.ToDictionary(x => x.Key, x => x.Value);
            }
            catch
            {
            }

            return new Dictionary<Guid, ImageSource>();
        });

        /// <summary>
        /// Lazy&lt;T&gt; by default creates the instance only once, even when it is first accessed
        /// from several threads.
        /// </summary>
        public static CameraOemResourcesProvider Instance => Lazy.Value;

        private CameraOemResourcesProvider() {}

        public Lazy<Dictionary<Guid, ImageSource>> DeviceIcons => _deviceIcons;
    }
}
