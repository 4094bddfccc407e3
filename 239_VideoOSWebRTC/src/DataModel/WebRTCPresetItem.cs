/*
 * Pairs a preset's Guid with its name; the command handler builds one with an empty name.
 */
using Newtonsoft.Json;

namespace VideoOS.WebRTC.DataModel;

public class WebRTCPresetItem
{
    public Guid PresetItemID { get; set; }
    public string PresetName { get; set; }

    public WebRTCPresetItem(Guid presetItemID, string presetName)
    {
        PresetItemID = presetItemID;
        PresetName = presetName;
    }
}
