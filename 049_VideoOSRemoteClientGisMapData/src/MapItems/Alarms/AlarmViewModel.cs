/*
 * Holds one alarm shown on the map: its device, alarm, server and name, plus related devices;
 * ServerId and Name pass through NullCheck before ViewModelBase's SetProperty stores them.
 */
using System;
using System.Collections.Generic;
using VideoOS.Platform;
using VideoOS.RemoteClient.UI.Common.WPF.Properties.Annotations;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.GisMapData.MapItems.Alarms
{
    public class AlarmViewModel : ViewModelBase
    {
        private string _name;
        private ServerId _serverId;

        public Guid DeviceId { get; set; }
        public Guid AlarmId { get; set; }

        [NotNull]
        public ServerId ServerId
        {
            get => _serverId;
            set
            {
                value.NullCheck();
                SetProperty(ref _serverId, value);
            }
        }

        [NotNull]
        public string Name {
            get => _name;
            set
            {
                value.NullCheck();
                SetProperty(ref _name, value);
            }
        }

        /// <summary>
        /// AlarmProvider.Get leaves this unset, and AlarmSetComparer ignores it when comparing
        /// alarm sets.
        /// </summary>
        public IEnumerable<Guid> RelatedDevices { get; set; }
    }
}
