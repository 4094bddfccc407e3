using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace VideoOS.Event.Server.Alarm
{
    /// <summary>
    /// Function is used to initialize the components used by the property collector.
    /// The Close function is used to close down the components initialized in the Init().
    /// 
    /// The property manager call Init() and Close() to initialize and close.
    /// </summary>
    public interface IPropertyCollector
    {
        /// <summary>
        /// init() used to create and initialize the components used by the property manager.
        /// </summary>
        void Init();

        /// <summary>
        /// Close() used to close down and removed components used by the proprty manager.
        /// </summary>
        void Close();

        /// <summary>
        /// Properties returned by the specific property collector.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1819:PropertiesShouldNotReturnArrays")]
        KeyValuePair<string, string>[] Properties { get; }
    }
}
