/*
 * Holds a single Guid that identifies the preset a command targets.
 */
using System;

namespace VideoOS.WebRTC.DataModel.Commands;
public class GoToPresets
{
    public Guid PresetId { get; set; }
}
