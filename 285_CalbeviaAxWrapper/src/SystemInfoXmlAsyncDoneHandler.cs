/*
 * Declares the handler signature for the completion of a system-info XML request, which receives
 * the sender and an ISystemInfoXmlEventArgs.
 */
namespace Calbevia.AxWrapper;

public delegate void SystemInfoXmlAsyncDoneHandler(object sender, ISystemInfoXmlEventArgs args);
