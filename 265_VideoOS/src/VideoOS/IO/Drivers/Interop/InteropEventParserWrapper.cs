using System;

namespace VideoOS.IO.Drivers.Interop
{
    /// <summary>
    /// A device pack's event parser library, which turns the data that a device sends (an alert over
    /// TCP, a mail over SMTP) into event XML. Each parser session is a handle that the library hands
    /// out on Open; a proxy error is thrown as <see cref="DriverProxyServerUnavailableException"/>.
    /// </summary>
    public unsafe class InteropEventParserWrapper : IDisposable
    {
        /// <summary>The transport that the parsed data came over.</summary>
        public enum Protocol
        {
            Tcp,
            Smtp
        }

        private void* _library;
        private string _parserDLLFilename;

        public InteropEventParserWrapper(string parserDLLFilename)
        {
            _parserDLLFilename = parserDLLFilename;
            UInt32 error;
            _library = Module1.LoadDriverLibrary(parserDLLFilename, out error);
            ThrowProxyUnavailableErrorIfNeeded(error, "Unable to load event parser {0}", parserDLLFilename);
            if (_library == null)
            {
                throw new DriverLoadException(String.Format("Unable to load event parser {0}", parserDLLFilename));
            }
        }

        /// <summary>
        /// Opens a parser session; 0 when the library opens none.
        /// </summary>
        public UInt16 Open(Protocol protocol, Guid session)
        {
            object[] results = Call("OpenParser", (int)protocol, session.ToString());
            return InteropDevice.Result<UInt16>(results, 0);
        }

        public void Close(UInt16 handle)
        {
            Call("CloseParser", handle);
        }

        /// <summary>
        /// Parses the data of a session into the event result XML. A failure that the library reports
        /// with its own result code is thrown as <see cref="ParseException"/>.
        /// </summary>
        public bool ParseData(UInt16 handle, byte[] data, out string eventResultXml)
        {
            object[] results = Call("ParseData", handle, data);
            int parseResult = InteropDevice.Result<int>(results, 0);
            eventResultXml = InteropDevice.Result<string>(results, 1);
            if (parseResult < 0)
            {
                throw new ParseException(String.Format("Event parser {0} failed to parse the data", _parserDLLFilename),
                    parseResult, InteropDevice.Result<string>(results, 2));
            }
            return parseResult > 0;
        }

        private object[] Call(string function, params object[] arguments)
        {
            object[] results;
            UInt32 error = Module1.CallDriverLibrary(_library, function, arguments, out results);
            ThrowProxyUnavailableErrorIfNeeded(error, "{0} failed for event parser {1}", function, _parserDLLFilename);
            GC.KeepAlive(this);
            return results ?? new object[0];
        }

        private void ThrowProxyUnavailableErrorIfNeeded(UInt32 error, String errorMessageFormat, params Object[] errorFormatArguments)
        {
            // Only the proxy category (0x01 in the top byte) means that the proxy is unavailable, as
            // for InteropDevice.
            if ((error & 0xFF000000) == 0x01000000u)
            {
                throw new DriverProxyServerUnavailableException(String.Format(errorMessageFormat, errorFormatArguments),
                    _parserDLLFilename, null, null, String.Format("Proxy error code: {0}", Module1.GetProxyErrorCode(error)));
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
    /// An event parser library failed to parse the data of a session: its result code and the detail
    /// that it gives.
    /// </summary>
    [Serializable]
    public class ParseException : Exception
    {
        public int ParseResult { get; private set; }

        public string DetailInformation { get; private set; }

        public ParseException(string message, int parseResult, string detailInformation)
            : base(message)
        {
            ParseResult = parseResult;
            DetailInformation = detailInformation;
        }

        protected ParseException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context)
        {
            ParseResult = info.GetInt32("ParseResult");
            DetailInformation = info.GetString("DetailInformation");
        }

        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("ParseResult", ParseResult);
            info.AddValue("DetailInformation", DetailInformation);
        }
    }
}
