/*
 * Copies the name of a server API Preset into an immutable object; a null preset throws
 * ArgumentNullException.
 */
extern alias Integration;
using System;
using Integration::VideoOS.Shared.ServerAPI;

namespace VideoOS.EventServer.Common.Domain.Items
{
    public class PresetData
    {
        public string Name { get; }

        public PresetData(Preset preset)
        {
            if (preset == null)
            {
                throw new ArgumentNullException(nameof(preset));
            }

            Name = preset.Name;
        }
    }
}
