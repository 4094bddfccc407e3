using System;
using System.Collections.Generic;
using VideoOS.Mobile.Portable.Upnp;
using VideoOS.Mobile.Server.Service.Configuration;

namespace VideoOS.Mobile.Server.Service.Upnp
{
    /// <summary>
    /// The mobile server as a UPnP device: the description its device description handler answers
    /// with (a new one each time, as the handler puts the address the request came to in it).
    /// </summary>
    internal sealed class MobileServerUpnpDevice
    {
        public static MobileServerUpnpDevice Instance { get; } = new MobileServerUpnpDevice();

        private MobileServerUpnpDevice()
        {
        }

        public UpnpDeviceDescription DeviceDescription => new UpnpDeviceDescription
        {
            Device = new Device
            {
                DeviceType = MobileServiceDescription.MobileServerDeviceType,
                FriendlyName = string.Format(UpnpDeviceDescription.DeviceFriendlyNameFormat,
                    MobileServiceDescription.CompanyShortNameUpnpServiceDescription, Environment.MachineName),
                Manufacturer = MobileServiceDescription.CompanyShortNameUpnpServiceDescription,
                ModelName = MobileServiceDescription.MobileServerNameUpnpServiceDescription,
                Udn = string.Format(UpnpDeviceDescription.UdnFormat,
                    string.Format(MobileServiceDescription.MobileServerUidFormt, InternalConfig.Config.ServerSettings.Identification.ServiceId)),
                PresentationUrl = string.Format("http://localhost:{0}/", InternalConfig.Config.HttpMetaChannel.Address.Port),
                ServiceList = new List<UpnpService>()
            }
        };
    }
}
