// Stand-in for ModuleUninitializer of the C++/CLI runtime support library, which a C++/CLI
// assembly links in and which cannot be had here: it runs the handlers that a module registers
// when the application domain unloads or the process exits, the last registered first, once.
using System;
using System.Collections.Generic;

public sealed class ModuleUninitializer
{
    public static readonly ModuleUninitializer _ModuleUninitializer = new ModuleUninitializer();

    private readonly Stack<EventHandler> _handlers = new Stack<EventHandler>();

    private ModuleUninitializer()
    {
        AppDomain.CurrentDomain.DomainUnload += Uninitialize;
        AppDomain.CurrentDomain.ProcessExit += Uninitialize;
    }

    public void AddHandler(EventHandler handler)
    {
        lock (_handlers)
        {
            _handlers.Push(handler);
        }
    }

    private void Uninitialize(object sender, EventArgs e)
    {
        while (true)
        {
            EventHandler handler;
            lock (_handlers)
            {
                if (_handlers.Count == 0)
                {
                    return;
                }
                handler = _handlers.Pop();
            }
            handler(sender, e);
        }
    }
}
