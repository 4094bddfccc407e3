using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using VideoOS.IO.Drivers.Interop;
using VideoOS.Common.Integration.Definition;

namespace VideoOS.IO.Drivers
{ 
	/// <summary>
	/// Gets information from native drivers.
	/// </summary>
	public class NativeDriverInfo : IDisposable
    {
        /// <summary>
        /// Every loaded InteropDriverInfo stays in this list until Dispose. Each call to
        /// GetDefinitionXml adds one, even when it fails.
        /// </summary>
        private List<InteropDriverInfo> _driverInfos = new List<InteropDriverInfo>();
        private IDevicePackInfo _devicePackInfo;

        /// <summary>
        /// Creates a new NativeDriverInfo class
        /// </summary>
        public NativeDriverInfo() : this(new DevicePackInfo())
        {
        }

        internal NativeDriverInfo(IDevicePackInfo devicePackInfo)
        {
            if (devicePackInfo == null) throw new ArgumentNullException("devicePackInfo");

            _devicePackInfo = devicePackInfo;
        }

        /// <summary>
        /// Gets xml content as a string from the xml info for the driver given as parameter.
        /// </summary>
        /// <returns>Xml string</returns>
        public string GetDefinitionXml(string nativeFileName)
        {
            string dllName = nativeFileName;

            // Handle non-rooted paths:
            if (!Path.IsPathRooted(dllName))
            {
                // A relative name is resolved against the entry executable's folder, not the
                // current directory. This relies on Assembly.GetEntryAssembly() being non-null,
                // which it is not in every host.
                dllName = Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), dllName); // get path of currently running EXE
            }

            InteropDriverInfo interopDriverInfo = new InteropDriverInfo();
            // The instance is added to the list before LoadDriver, so it is still disposed by
            // Dispose if loading throws.
            _driverInfos.Add(interopDriverInfo);

            interopDriverInfo.LoadDriver(dllName);

            string xml;
            bool ok = interopDriverInfo.GetXml(out xml);

            if (ok)
            {
               // The order matters. Existing ids are removed first, then the driver number and the
               // device pack version are written into the xml.
               xml = DefinitionUtility.RemoveIdsFromHardwareDefinitionXml(xml);
               int driverNumber = interopDriverInfo.QueryDeviceId;
               xml = DefinitionUtility.InsertDriverNumberInHardwareDefinitionXml(xml, driverNumber);
               
               string installedVersion = _devicePackInfo.InstalledVersion();
               xml = DefinitionUtility.InsertDevicePackVersion(xml, installedVersion);
            
               return xml;

            }

            // When GetXml fails, the text it returned is treated as error xml and put in the
            // exception message.
            throw new DriverGetXmlException(string.Format(CultureInfo.InvariantCulture, "GetXml failed. Error xml: {0}", xml));
        }

		/// <summary>
		/// Cleans up resources used in this instance
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		/// <summary>
		/// Cleans up resources used in this instance
		/// </summary>
		/// <param name="disposing"></param>
		protected virtual void Dispose(bool disposing)
		{
            if (disposing)
            {
                if (_driverInfos.Count > 0)
                {
                    // Disposing clears the list as well, so a second Dispose call finds it empty
                    // and does nothing.
                    _driverInfos.ForEach(delegate(InteropDriverInfo di) { di.Dispose(); });
                    _driverInfos.Clear();
                }
            }
		}
	}
}
