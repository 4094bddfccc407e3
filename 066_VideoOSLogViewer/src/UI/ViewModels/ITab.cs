/*
 * A disposable tab that exposes a display title and an automation identifier.
 */
using System;

namespace VideoOS.LogViewer.UI.ViewModels
{
    internal interface ITab : IDisposable
    {
        string Title { get; }

        string AutomationId { get; }
    }
}
