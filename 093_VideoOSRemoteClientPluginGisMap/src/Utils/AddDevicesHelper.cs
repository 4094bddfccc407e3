/*
 * Adds map items for devices of one device type to an overlay and tells the user when some could
 * not be added. AddDevicesAsync picks the strategy registered for the exact type argument and
 * records the ids when new items are being created. It then awaits the strategy and compares the
 * ids the strategy returns with the ids requested. Any missing ids become a singular or plural
 * message, listing up to twenty device names, which is shown on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using VideoOS.Common.Definition;
using VideoOS.RemoteClient.GisMapData.Common;
using VideoOS.RemoteClient.GisMapData.Interfaces;
using VideoOS.RemoteClient.GisMapData.MapBuildings;
using VideoOS.RemoteClient.Plugin.GisMap.Strategies.Devices.MapItems;
using VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.SpecializedOverlays.Interfaces;
using VideoOS.UI.Common.WPF.Utils.MessageBox;
using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Plugin.GisMap.Utils
{
    internal class AddDevicesHelper<TDevice> where TDevice : Device
    {
        /// <summary>
        /// Caps the failed device names in the plural message; e.g. 25 failures give 20 names
        /// followed by a line holding "...".
        /// </summary>
        private const int MaxDeviceNamesShownOnError = 20;
        /// <summary>
        /// Filled by create calls. Because the field is static in a generic class,
        /// AddDevicesHelper&lt;Camera&gt; and AddDevicesHelper&lt;Input&gt; each keep a separate
        /// set.
        /// </summary>
        private static HashSet<Guid> DevicesCreatedByUser = new HashSet<Guid>();

        /// <summary>
        /// Returns true and forgets the id only if an earlier create call recorded it, so a second
        /// call with the same id returns false.
        /// </summary>
        internal static bool TryRemoveIdOfDeviceAddedByUser(Guid deviceId)
        {
            if (DevicesCreatedByUser.Contains(deviceId))
            {
                DevicesCreatedByUser.Remove(deviceId);

                return true;
            }

            return false;
        }

        /// <summary>
        /// Keyed by exact type, so a TDevice that derives from Camera finds no entry and
        /// AddDevicesAsync returns without doing anything.
        /// </summary>
        private static readonly IReadOnlyDictionary<Type, AddDeviceMapItemsStrategyBase>
            AddDeviceMapItemsStrategies =
                new Dictionary<Type, AddDeviceMapItemsStrategyBase>
                {
                    {typeof(Camera), new AddCameraMapItemsStrategy()},
                    {typeof(Input), new AddInputMapItemsStrategy()},
                    {typeof(Output), new AddOutputMapItemsStrategy()},
                    {typeof(Microphone), new AddMicrophoneMapItemsStrategy()}
                };

        internal static async Task AddDevicesAsync(IGisMapModel model, IItemsMapLayerOverlay overlay,
                                                   IList<Guid> deviceIds, MapPoint gisPoint,
                                                   MapLevel toLevel, MapItemConstructorActions constructorAction)
        {
            if (!deviceIds.Any())
            {
                return;
            }

            if (!AddDeviceMapItemsStrategies.TryGetValue(typeof(TDevice), out var strategy))
            {
                return;
            }
            // Every requested id is recorded before the strategy runs, not just the ids that are
            // later added.
            if (constructorAction == MapItemConstructorActions.CreateNewItemAndAddItToOverlay)
            {
                deviceIds.ForEach(id => DevicesCreatedByUser.Add(id));
            }
            
            // ConfigureAwait(false) means the code below can run off the UI thread, so the
            // message box call is dispatched to the UI thread.
            var result = await strategy.AddMapItemsAsync(model, overlay, deviceIds, gisPoint, toLevel,
                                                         model.LoadTokenFactory(null), constructorAction).ConfigureAwait(false);

            // Materialized once because it is counted and then searched for each requested id
            // below.
            var addedIds = result.ToList();
            // Fewer returned ids than requested means some failed; e.g. 5 requested and 3 returned
            // gives the plural text with 2 of 5. A single request uses the singular title and
            // text, with no names.
            if (deviceIds.Count > addedIds.Count)
            {
                var caption = strategy.GetCannotAddDeviceMessageBoxTitle();
                var text = strategy.GetCannotAddDeviceMessageBoxText();
                if (deviceIds.Count > 1)
                {
                    caption = strategy.GetCannotAddDevicesMessageBoxTitle();
                    var builder = new StringBuilder();

                    int i = 0;
                    foreach (var id in deviceIds.Where(x => !addedIds.Contains(x)))
                    {
                        // Falls back to the Guid text when the server configuration has no device
                        // for the id.
                        var device = VideoOS.RemoteClient.Application.Application.ControllerManager.ApplicationController.SystemInformation
                                                .ServerConfiguration.GetDevice(id);
                        builder.Append(Environment.NewLine + (device != null ? device.Name : id.ToString()));

                        i++;
                        if (i >= MaxDeviceNamesShownOnError)
                        {
                            builder.Append(Environment.NewLine + "...");
                            break;
                        }
                    }

                    text = strategy.GetCannotAddDevicesMessageBoxText(deviceIds.Count - addedIds.Count,
                                                                      deviceIds.Count, builder.ToString());
                }

                System.Windows.Application.Current.Dispatcher.Invoke(() =>
                    WpfMessageBox.Show(System.Windows.Application.Current.MainWindow, text, caption, WpfMessageBoxButton.OK,
                                       WpfMessageBoxImage.Information));
            }


        }

    }
}
