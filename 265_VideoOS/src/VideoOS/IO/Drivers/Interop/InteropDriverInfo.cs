using System;

namespace VideoOS.IO.Drivers.Interop
{
    /// <summary>
    /// A device pack's driver library, loaded to read its hardware definition and driver number.
    /// </summary>
    public unsafe class InteropDriverInfo : IDisposable
    {
        private void* _library;
        private string _driverDLLFilename;

        public void LoadDriver(string driverDLLFilename)
        {
            _driverDLLFilename = driverDLLFilename;
            UInt32 error;
            _library = Module1.LoadDriverLibrary(driverDLLFilename, out error);
            if (_library == null)
            {
                throw new DriverLoadException(String.Format("Unable to load driver {0}", driverDLLFilename));
            }
        }

        /// <summary>
        /// The definition XML, or on failure the error XML that the library gives.
        /// </summary>
        public Boolean GetXml(out string xml)
        {
            object[] results;
            UInt32 error = Module1.CallDriverLibrary(_library, "GetXml", new object[0], out results);
            results = results ?? new object[0];
            xml = InteropDevice.Result<string>(results, 1);
            return error == 0 && InteropDevice.Result<bool>(results, 0);
        }

        public int QueryDeviceId
        {
            get
            {
                object[] results;
                Module1.CallDriverLibrary(_library, "QueryDeviceId", new object[0], out results);
                return InteropDevice.Result<int>(results ?? new object[0], 0);
            }
        }

        public void Dispose()
        {
            if (_library != null)
            {
                Module1.FreeDriverLibrary(_library);
                _library = null;
            }
            GC.SuppressFinalize(this);
        }
    }

    /// <summary>
    /// The process's link to the driver proxy; each device reaches the proxy by its own name, so
    /// this holds no connection of its own.
    /// </summary>
    public class InteropDriverProxy : IDisposable
    {
        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }
    }
}
