/*
 * Tooltip state with a visibility flag and keyboard-input text, each with a change event.
 */
using System;

namespace VideoOS.RemoteClient.Application.Controllers.Workroom;

public interface ITooltipHost
{
    event EventHandler IsVisibleChangedEvent;
    event EventHandler KeyboardInputChangedEvent;
    bool IsVisible { get; set; }
    string KeyboardInput { get; set; }
}
