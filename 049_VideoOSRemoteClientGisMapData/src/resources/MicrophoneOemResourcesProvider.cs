/*
 * Provides microphone map icons keyed by four fixed ids, together with the fixed pairing between
 * each muted id and its unmuted counterpart. All data sits in static Lazy fields. The id-to-icon
 * dictionary comes from OemResourceController. The set of MicrophoneIconState pairs drives the
 * muted and unmuted id lists and the conversion methods. The muted-icon dictionary is derived by
 * filtering the full dictionary with the muted ids. The conversion methods throw ArgumentException
 * for an id that is not on the matching side of a pair.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.GisMapData.resources
{
    /// <summary>
    /// Immutable pair linking a muted icon id to the unmuted icon id of the same microphone icon.
    /// </summary>
    internal sealed class MicrophoneIconState : IMicrophoneIconState
    {
        public Guid MutedIconId { get; }

        public Guid UnmutedIconId { get; }

        public MicrophoneIconState(Guid mutedIconId, Guid unmutedIconId)
        {
            this.MutedIconId = mutedIconId;
            this.UnmutedIconId = unmutedIconId;
        }
    }

    internal sealed class MicrophoneOemResourcesProvider : IOemResourcesProvider, IMicrophoneIconStateProvider
    {
        #region Static members
        internal static Guid MicrophoneIcon01MutedId { get; } = new Guid("{D9B92F60-4662-4429-B933-CCC72216F9F0}");
        internal static Guid MicrophoneIcon01UnmutedId { get; } = new Guid("{D9B92F60-4662-4429-B933-CCC72216F9F1}");
        internal static Guid MicrophoneIcon02MutedId { get; } = new Guid("{D9B92F60-4662-4429-B933-CCC72216F9F2}");
        internal static Guid MicrophoneIcon02UnmutedId { get; } = new Guid("{D9B92F60-4662-4429-B933-CCC72216F9F3}");

        /// <summary>
        /// Ids are zipped with MapMicrophoneIcons in list order, so the nth icon becomes the nth
        /// id's image: muted 01, unmuted 01, muted 02, unmuted 02. A shorter icon list leaves the
        /// trailing ids unmapped, and any exception during building yields a cached empty
        /// dictionary.
        /// </summary>
        private static readonly Lazy<Dictionary<Guid, ImageSource>> _deviceIcons = new Lazy<Dictionary<Guid, ImageSource>>(() =>
        {
            try
            {
                IEnumerable<Guid> iconIds = new List<Guid>()
                {
                    MicrophoneIcon01MutedId,
                    MicrophoneIcon01UnmutedId,
                    MicrophoneIcon02MutedId,
                    MicrophoneIcon02UnmutedId
                };

                var iconIdWithResources =
                    iconIds.Zip(OemResourceController.Instance.MapMicrophoneIcons,
                    (id, content) => new { Key = id, Value = content });

                return iconIdWithResources.ToDictionary(x => x.Key, x => x.Value);
            }
            catch
            {
            }

            return new Dictionary<Guid, ImageSource>();
        });

        /// <summary>
        /// These two pairs are the only source for MutedMicrophoneIconsId, UnmutedMicrophoneIconsId
        /// and both conversion methods. Adding a microphone icon means adding its pair here as well
        /// as its ids to the dictionary list above.
        /// </summary>
        private static readonly Lazy<HashSet<IMicrophoneIconState>> _microphoneIconStates =
            new Lazy<HashSet<IMicrophoneIconState>>(() =>
        {
            // creates the hard-coded associations between the microphone icon states.
            HashSet<IMicrophoneIconState> microphoneIconStates = new HashSet<IMicrophoneIconState>()
            {
                new MicrophoneIconState(MicrophoneIcon01MutedId, MicrophoneIcon01UnmutedId),
                new MicrophoneIconState(MicrophoneIcon02MutedId, MicrophoneIcon02UnmutedId)
            };

            return microphoneIconStates;
        });

        private static readonly Lazy<IDictionary<Guid, ImageSource>> _mutedMicrophoneIcons =
            new Lazy<IDictionary<Guid, ImageSource>>(() =>
        {
            // Keeps only the entries whose key is a muted id, here MicrophoneIcon01MutedId and
            // MicrophoneIcon02MutedId; if the icon dictionary fell back to empty, this one is
            // empty too. Evaluating it reads Instance, which creates the singleton if it does not
            // exist yet.
            return _deviceIcons.Value.Where(x =>
                    Instance.MutedMicrophoneIconsId.Contains(x.Key))
                .ToDictionary(dict => dict.Key, dict => dict.Value);
        });
        #endregion

        private static readonly Lazy<MicrophoneOemResourcesProvider> Lazy =
            new Lazy<MicrophoneOemResourcesProvider>(() => new MicrophoneOemResourcesProvider());

        public static MicrophoneOemResourcesProvider Instance => Lazy.Value;

        private MicrophoneOemResourcesProvider() {}

        public Lazy<Dictionary<Guid, ImageSource>> DeviceIcons => _deviceIcons;

        public Lazy<HashSet<IMicrophoneIconState>> MicrophoneIconStates => _microphoneIconStates;

        public Lazy<IDictionary<Guid, ImageSource>> MutedMicrophoneIcons => _mutedMicrophoneIcons;

        public IEnumerable<Guid> MutedMicrophoneIconsId
        {
            get
            {
                return _microphoneIconStates.Value.Select(x => x.MutedIconId);
            }
        }

        public IEnumerable<Guid> UnmutedMicrophoneIconsId
        {
            get
            {
                return _microphoneIconStates.Value.Select(x => x.UnmutedIconId);
            }
        }

        public Guid GetMutedMicrophoneIconId(Guid unmutedMicrophoneIconId)
        {
            // Validating first gives a descriptive ArgumentException, where First below would
            // otherwise throw InvalidOperationException for an unknown id. Example: passing
            // MicrophoneIcon02UnmutedId returns MicrophoneIcon02MutedId.
            if (!this.UnmutedMicrophoneIconsId.Contains(unmutedMicrophoneIconId))
            {
                throw new ArgumentException(FormattableString.Invariant($"The provided parameter is not a valid unmuted microphone icon Id ({unmutedMicrophoneIconId})"), nameof(unmutedMicrophoneIconId));
            }

            return _microphoneIconStates.Value.First(mis => mis.UnmutedIconId == unmutedMicrophoneIconId).MutedIconId;
        }

        public Guid GetUnmutedMicrophoneIconId(Guid mutedMicrophoneIconId)
        {
            if (!this.MutedMicrophoneIconsId.Contains(mutedMicrophoneIconId))
            {
                throw new ArgumentException(FormattableString.Invariant($"The provided parameter is not a valid muted microphone icon Id ({mutedMicrophoneIconId})"), nameof(mutedMicrophoneIconId));
            }

            return _microphoneIconStates.Value.First(mis => mis.MutedIconId == mutedMicrophoneIconId).UnmutedIconId;
        }
    }
}
