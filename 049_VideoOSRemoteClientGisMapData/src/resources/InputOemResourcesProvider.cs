/*
 * Maps seven fixed input icon ids to the input map icons from OemResourceController, pairing the
 * nth id with the nth icon, and shares the result through a lazily created singleton. The
 * dictionary is built once, on first use. Any exception while building it is swallowed and an
 * empty dictionary is cached in its place, so lookups of these ids can miss.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.GisMapData.resources
{
    internal sealed class InputOemResourcesProvider : IOemResourcesProvider
    {
        private static readonly Lazy<InputOemResourcesProvider> Lazy = new Lazy<InputOemResourcesProvider>(() => new InputOemResourcesProvider());

        private static readonly Lazy<Dictionary<Guid, ImageSource>> _deviceIcons = new Lazy<Dictionary<Guid, ImageSource>>(() =>
        {
            try
            {
                IEnumerable<Guid> iconIds = new List<Guid>()
                {
                    new Guid("{D9B92F60-4662-4429-B933-BCC72216F9F0}"),
                    new Guid("{D9B92F60-4662-4429-B933-BCC72216F9F1}"),
                    new Guid("{D9B92F60-4662-4429-B933-BCC72216F9F2}"),
                    new Guid("{D9B92F60-4662-4429-B933-BCC72216F9F3}"),
                    new Guid("{D9B92F60-4662-4429-B933-BCC72216F9F4}"),
                    new Guid("{D9B92F60-4662-4429-B933-BCC72216F9F5}"),
                    new Guid("{D9B92F60-4662-4429-B933-BCC72216F9F6}")
                };

                // With fewer than seven icons available, Zip pairs only as many ids as there are
                // icons; surplus icons are ignored.
                var iconIdWithResources =
                    iconIds.Zip(OemResourceController.Instance.MapInputIcons,
                    (id, content) => new { Key = id, Value = content });

                return iconIdWithResources.ToDictionary(x => x.Key, x => x.Value);
            }
            catch
            {
            }

            return new Dictionary<Guid, ImageSource>();
        });

        public static InputOemResourcesProvider Instance => Lazy.Value;

        private InputOemResourcesProvider() {}

        public Lazy<Dictionary<Guid, ImageSource>> DeviceIcons => _deviceIcons;
    }
}
