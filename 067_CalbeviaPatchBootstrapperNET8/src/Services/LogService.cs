using System;
using System.Diagnostics;
using WixToolset.BootstrapperApplicationApi;

namespace Calbevia.Patch.Bootstrapper.NET8.Services;

/// <summary>
/// Trace listener that writes each message to the bundle's log through the engine.
/// </summary>
public class LogService : TraceListener
{
    private readonly IEngine _engine;

    public LogService(IEngine engine)
    {
        _engine = engine;
    }

    public override void Write(string message) => WriteLine(message);

    public override void WriteLine(string message)
    {
        _engine.Log(LogLevel.Standard, $"=> {Environment.CurrentManagedThreadId}|[{message}]");
    }
}
