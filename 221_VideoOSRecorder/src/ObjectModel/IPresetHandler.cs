/*
 * Holds PTZ presets configured from an XML string, looked up by key or listed, moved to, or
 * queried from the device as a string.
 */
using VideoOS.Common.Integration;

namespace VideoOS.Recorder.ObjectModel
{
    internal interface IPresetHandler
    {
        void Configure(string xml);

        bool IsDefaultPresetDefined { get; }

        bool IsPresetEnabled { get; }

        PtzPreset GetPreset(string presetKey);

        PtzPreset[] GetPresets();

        void GotoPreset(string presetKey);

        string QueryPresetsFromDevice();
    }
}
