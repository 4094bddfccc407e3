/*
 * Handles requests read from an IWebRequestReader. It can be stopped with or without waiting,
 * closed, and asked whether it serves a given device.
 */
using System;

namespace VideoOS.Recorder.WebServer
{
    internal interface IRequestHandler
    {
        void HandleRequest(IWebRequestReader requestReader);

        void Stop(bool waitForTermination);

        void Close();

        bool IsHandlerForDevice(Guid idDevice);
    }
}
