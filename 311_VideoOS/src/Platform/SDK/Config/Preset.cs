using System;
using System.Collections;
using System.Collections.Generic;
using VideoOS.Platform.SDK.Interface;

namespace VideoOS.Platform.SDK.Config
{
    /// <summary>
    /// A PTZ preset of a camera.
    /// </summary>
    public class Preset
    {
        internal Preset(IPresetInfo presetInfo)
        {
            Guid = presetInfo.Id;
            Name = presetInfo.Name;
        }

        public Guid Guid { get; private set; }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The presets of a camera, as its login server lists them when the collection is read (a camera of a
    /// file has none).
    /// </summary>
    internal class PresetCollection : IEnumerable<Preset>
    {
        private readonly ICamera _camera;
        private readonly ISystemInfo _systemInfo;

        internal PresetCollection(ICamera camera, ISystemInfo systemInfo)
        {
            _camera = camera;
            _systemInfo = systemInfo;
        }

        public IEnumerator<Preset> GetEnumerator()
        {
            if (_camera is IDeviceInFile)
                yield break;
            IPresetInfo[] presetInfos = _systemInfo.LoginServer.GetPresets(_camera.Guid) ?? new IPresetInfo[0];
            foreach (IPresetInfo presetInfo in presetInfos)
            {
                yield return new Preset(presetInfo);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
