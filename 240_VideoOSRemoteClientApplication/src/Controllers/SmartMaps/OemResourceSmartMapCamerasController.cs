/*
 * Builds the smart map's device icon lists from an OEM resource package. Each of the three sealed
 * controllers supplies only an icon count and a resource name prefix, and the shared base does the
 * loading. It builds names from the prefix plus a two-digit index, so the camera names run from
 * "MapCameraIcon00" to "MapCameraIcon09". It fetches each item, casts it to a System.Drawing.Image
 * and converts it to a WPF ImageSource. Nothing is loaded until DeviceIcons.Value is first read,
 * and the built list is then reused.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Media;
using VideoOS.Utilities;
using VideoOS.Utilities.OemResource;
using VideoOS.Utilities.Validation;
using VideoOS.UI.Common.WPF.Annotations;
using VideoOS.UI.Common.WPF.Utils.Converters;
using static System.FormattableString;

namespace VideoOS.RemoteClient.Application.Controllers.SmartMaps
{
    /// <summary>
    /// Camera icon set: ten images, named MapCameraIcon00 through MapCameraIcon09.
    /// </summary>
    internal sealed class OemResourceSmartMapCamerasController : OemResourceSmartMapControllerBase
    {
        /// <inheritdoc />
        protected override ushort NumOfIconsInResource { get; } = 10;

        /// <inheritdoc />
        protected override string DeviceIconPrefix { get; } = "MapCameraIcon";

        public OemResourceSmartMapCamerasController([NotNull] OemResourcePackage oemResourcePackage) : base(oemResourcePackage)
        {
        }
    }

    /// <summary>
    /// Input icon set: seven images, MapInputIcon00 through MapInputIcon06.
    /// </summary>
    internal sealed class OemResourceSmartMapInputsController : OemResourceSmartMapControllerBase
    {
        /// <inheritdoc />
        protected override ushort NumOfIconsInResource { get; } = 7;

        /// <inheritdoc />
        protected override string DeviceIconPrefix { get; } = "MapInputIcon";

        public OemResourceSmartMapInputsController([NotNull] OemResourcePackage oemResourcePackage) : base(oemResourcePackage)
        {
        }
    }

    /// <summary>
    /// Microphone icon set: four images, MapMicrophoneIcon00 through MapMicrophoneIcon03.
    /// </summary>
    internal sealed class OemResourceSmartMapMicrophonesController : OemResourceSmartMapControllerBase
    {
        /// <inheritdoc />
        protected override ushort NumOfIconsInResource { get; } = 4;

        /// <inheritdoc />
        protected override string DeviceIconPrefix { get; } = "MapMicrophoneIcon";

        public OemResourceSmartMapMicrophonesController([NotNull] OemResourcePackage oemResourcePackage) : base(oemResourcePackage)
        {
        }
    }

    /// <summary>
    /// Holds the resource package and lazily turns a numbered run of its image items into WPF image
    /// sources. Subclasses only pick which run.
    /// </summary>
    internal abstract class OemResourceSmartMapControllerBase
    {
        /// <summary>
        /// Number of consecutive indices loaded, from 0 to this value minus 1. Each index must
        /// exist in the package.
        /// </summary>
        protected abstract ushort NumOfIconsInResource { get; }

        /// <summary>
        /// Fixed part of each resource name, placed before the two-digit index.
        /// </summary>
        protected abstract string DeviceIconPrefix { get; }

        [NotNull]
        protected OemResourcePackage OemResourcePackage { get; }

        /// <summary>
        /// Built by GetMapDeviceIcons on the first read of Value. With the default Lazy mode the
        /// list is built once even if several threads read it together, and an exception thrown
        /// while loading is cached and rethrown on later reads.
        /// </summary>
        [NotNull]
        public System.Lazy<IList<ImageSource>> DeviceIcons { get; }

        protected OemResourceSmartMapControllerBase([NotNull] OemResourcePackage oemResourcePackage)
        {
            oemResourcePackage.NullCheck(nameof(oemResourcePackage));

            OemResourcePackage = oemResourcePackage;
            // Only the delegate is stored here, so the abstract properties are not read while the
            // base constructor runs.
            DeviceIcons = new System.Lazy<IList<ImageSource>>(GetMapDeviceIcons);
        }

        private IList<ImageSource> GetMapDeviceIcons()
        {
            var images = new List<ImageSource>();

            for (var index = 0; index < NumOfIconsInResource; index++)
            {
                // "D2" pads to at least two digits, so index 3 with prefix "MapInputIcon" gives
                // "MapInputIcon03", while index 10 would give "...10".
                var resourceName = Invariant($"{DeviceIconPrefix}{index.ToString("D2", CultureInfo.InvariantCulture)}");
                // The item's object value is cast directly to System.Drawing.Image, so an item of
                // any other type throws InvalidCastException and fails the whole list.
                images.Add((ImageSource)BitmapConverter.ConvertImageToBitmapSource((System.Drawing.Image)OemResourcePackage.GetResourceItem(resourceName).ResourceValueAsObject));
            }

            return images;
        }
    }
}
