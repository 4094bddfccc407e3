/*
 * Picks servers for a rule and stores them as XML whose source list holds server GUIDs. Conversion
 * is delegated to an IServerPickerXmlConverter, and the VmoClient is obtained through a function;
 * the internal constructors can substitute both. GetChoice shows DialogServer with the parsed IDs
 * preselected and writes back the dialog's result. Display, type mapping and validation resolve
 * each ID through GetServerInformation. That method checks the any-source GUID, the management
 * server, recorders, registered servers and failover servers in that order. It returns a name and
 * a service-type GUID, or null.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Administration.AddIn.Properties;
using VideoOS.Administration.Client;
using VideoOS.Administration.Controls;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Rule;
using VideoOS.Common.Services;
using VideoOS.Management.VmoClient;

namespace VideoOS.Administration.AddIn
{
    public class PickerServer : IPicker
    {
        private IServerPickerXmlConverter _serverpickerXmlConverter;
        private ServerTreeSupportedServers _supportedServerTypes;
        private readonly Func<VmoClient> _clientFunc;

        /// <summary>
        /// The public constructor uses the default XML converter and reads the client from
        /// StaticApp at each lookup.
        /// </summary>
        public PickerServer(ServerTreeSupportedServers supportedServerTypes) : this(supportedServerTypes, new ServerPickerXmlConverter(),
            () => StaticApp.App.VmoClient) {}

        internal PickerServer(ServerTreeSupportedServers supportedServerTypes, IServerPickerXmlConverter serverpickerXmlConverter) : this(supportedServerTypes,
            serverpickerXmlConverter, () => StaticApp.App.VmoClient) {}

        internal PickerServer(ServerTreeSupportedServers supportedServerTypes, IServerPickerXmlConverter serverpickerXmlConverter,
            Func<VmoClient> clientFunc)
        {
            _supportedServerTypes = supportedServerTypes;
            _serverpickerXmlConverter = serverpickerXmlConverter;
            _clientFunc = clientFunc;
        }

        /// <summary>
        ///  Appends any given Servers to the given action and returns the new action. 
        /// </summary>
        public string GetChoice(string selection)
        {
            // The single-argument form allows several servers, no server groups, and the
            // all-servers entry.
            return GetChoice(selection, false, false, true);
        }

        /// <summary>
        /// Appends any given Servers to the give action and returns the new action.
        /// </summary>
        /// <remarks>
        /// If you select singleDeviceOnly = true,
        /// the source is limited to a single server.
        /// The ServerTreeSupportedServers enum will ensure your dialog only allows
        /// the relevent "type" of server.
        /// </remarks>
        public string GetChoice(string selection, bool singleDeviceOnly, bool supportServerGroups, bool supportAllServers)
        {
            IEnumerable<Guid> singleItems = new Guid[] {};

            // An empty selection opens the dialog with nothing preselected and skips the
            // converter.
            if (!string.IsNullOrEmpty(selection))
            {
                _serverpickerXmlConverter.ConvertFromXml(selection, out singleItems);
            }

            using (var dialog = new DialogServer(_supportedServerTypes, singleDeviceOnly, supportServerGroups, supportAllServers))
            {
                dialog.SelectedSingleItems = singleItems;

                // The image list comes from the application, not from a constructor argument.
                dialog.ImageList = StaticApp.App.ImageList;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // OK with nothing selected stores an empty string; Cancel returns the
                    // selection unchanged.
                    if (!dialog.SelectedSingleItems.Any())
                    {
                        selection = string.Empty;
                    }
                    else
                    {
                        selection = _serverpickerXmlConverter.ConvertToXml(dialog.SelectedSingleItems);
                    }

                }
            }
            return selection;
        }
        public string GetDisplayString(string selection)
        {
            _serverpickerXmlConverter.ConvertFromXml(selection, out var singleItems);

            var displayStrings = new List<string>();

            foreach (var singleId in singleItems)
            {
                var information = GetServerInformation(singleId);

                if (information != null)
                {
                    displayStrings.Add(information.Item1);
                }
                else
                {
                    // An ID that does not resolve is shown with the deleted-server text, which
                    // always takes the lowercase target word.
                    displayStrings.Add(string.Format(CultureInfo.InvariantCulture, Pickers.DeletedServer, Pickers.TargetLowercase));
                }
            }

            return string.Join(", ", displayStrings);
        }

        /// <summary>
        /// Returns a map of guids to their respective ServerTypes. 
        /// </summary>
        public Dictionary<Guid, Guid> GetSelectionTypes(string selection)
        {
            var guidToServerTypes = new Dictionary<Guid, Guid>();
            // An empty selection returns an empty dictionary without calling the converter.
            if (string.IsNullOrEmpty(selection))
            {
                return guidToServerTypes;
            }

            _serverpickerXmlConverter.ConvertFromXml(selection, out var singleItems);

            foreach (var singleId in singleItems)
            {
                var information = GetServerInformation(singleId);
                if (information != null)
                {
                    // IDs that do not resolve are left out. A GUID listed twice makes
                    // Dictionary.Add throw ArgumentException.
                    guidToServerTypes.Add(singleId, information.Item2);
                }
            }

            return guidToServerTypes;
        }

        public bool ValidateSelectionExists(string selection)
        {
            // Fails on the first ID that does not resolve; an empty list gives true.
            _serverpickerXmlConverter.ConvertFromXml(selection, out var singleItems);

            foreach (var item in singleItems)
            {
                if (GetServerInformation(item) == null)
                {
                    return false;
                }
            }

            return true;
        }

        private Tuple<string, Guid> GetServerInformation(Guid id)
        {
            // The any-source GUID maps to the all-servers label, with the all-servers grouping
            // GUID as its type.
            if (id.Equals(SourceGuid.AnySource))
            {
                return Tuple.Create(Pickers.ServerPickerAllServers, (ServerGroupings.AllServers));
            }

            // The ID comes from the injected client function. On a match, the name is read from
            // StaticApp.App.VmoClient.
            Guid currentSelectionId = _clientFunc().ManagementServer.Id;

            if (currentSelectionId.Equals(id))
            {
                return Tuple.Create(StaticApp.App.VmoClient.ManagementServer.Name, (ServiceTypes.ServiceType_ManagementService));
            }


            // Recorders and registered servers come from the offline configuration; the first
            // matching ID wins.
            foreach (Recorder recorder in StaticApp.App.ServerManager.OfflineConfigurationManager.Recorders.Values)
            {
                currentSelectionId = recorder.ID;
                if (currentSelectionId.Equals(id))
                {

                    return Tuple.Create(recorder.Name, (ServiceTypes.ServiceType_RecordingService));
                }
            }

            foreach (RegisteredServer registeredServer in StaticApp.App.ServerManager.OfflineConfigurationManager.RegisteredServers.Values)
            {
                currentSelectionId = registeredServer.ID;
                if (currentSelectionId.Equals(id))
                {
                    // The registered server's display name is combined with its type, and its own
                    // Type GUID is returned as the type.
                    return Tuple.Create(Localization.MapServiceTypeToNameWithType(registeredServer.Name, registeredServer.Type), (registeredServer.Type));
                }
            }

            // Failover servers are looked up through ConfigurationLookupHelper and not through the
            // offline configuration.
            foreach (var failoverServer in ConfigurationLookupHelper.GetAllFailoverServers())
            {
                currentSelectionId = failoverServer.Id;
                if (currentSelectionId.Equals(id))
                {
                    return Tuple.Create(failoverServer.Name, (ServiceTypes.ServiceType_FailoverService));
                }
            }

            // Null means no known server has this ID, and callers treat that as deleted or
            // invalid.
            return null;
        }
    }
}
