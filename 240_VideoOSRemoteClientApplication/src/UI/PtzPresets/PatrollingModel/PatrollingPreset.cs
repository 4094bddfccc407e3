/*
 * Adapts a server preset, or a given id and name, to IPatrollingPreset with a read-only string Id
 * and Name.
 */
using System;

using VideoOS.Shared.ServerAPI;

namespace VideoOS.RemoteClient.Application.UI.PtzPresets.PatrollingModel
{
    public class PatrollingPreset : IPatrollingPreset
    {
        #region Properties

        public string Name { get; private set; }

        public string Id { get; private set; }

        #endregion

        #region Constructors

        public PatrollingPreset(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public PatrollingPreset(Preset preset)
        {
            // A null preset throws instead of producing an entry with no Id or Name.
            if (preset == null)
            {
                throw new ArgumentNullException(nameof(preset));
            }

            Id = preset.Id.ToString();
            Name = preset.Name;
        }

        #endregion
    }
}
