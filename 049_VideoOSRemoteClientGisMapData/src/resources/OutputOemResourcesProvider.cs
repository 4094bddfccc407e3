/*
 * Serves one shared set of output icons under four fixed Guids and pairs each deactivated Guid
 * with its activated counterpart. The icon images come from OemResourceController on first access
 * and are cached in Lazy fields. The pairings and the subset of deactivated icons derived from
 * them are cached the same way. The two lookup methods turn an icon Guid in one state into the
 * Guid for the other state, and throw when the Guid does not belong to the state asked for.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using VideoOS.RemoteClient.Application.Controllers;

namespace VideoOS.RemoteClient.GisMapData.resources
{
    internal sealed class OutputOemResourcesProvider : IOemResourcesProvider, IOutputIconStateProvider
    {
        /// <summary>
        /// Lazy creates the single instance on the first read of Instance, and the private
        /// constructor keeps outside code from making another.
        /// </summary>
        private static readonly Lazy<OutputOemResourcesProvider> Lazy = new Lazy<OutputOemResourcesProvider>(() => new OutputOemResourcesProvider());

        internal static Guid OutputIcon01DeactivatedId { get; } = new Guid("{D9B92F60-4662-4429-B933-ECC72216F9E0}");

        internal static Guid OutputIcon02DeactivatedId { get; } = new Guid("{D9B92F60-4662-4429-B933-ECC72216F9E1}");

        internal static Guid OutputIcon01ActivatedId { get; } = new Guid("{D9B92F60-4662-4429-B933-ECC72216F9E2}");

        internal static Guid OutputIcon02ActivatedId { get; } = new Guid("{D9B92F60-4662-4429-B933-ECC72216F9E3}");

        public static OutputOemResourcesProvider Instance
        {
            get
            {
                return Lazy.Value;
            }
        }

        private OutputOemResourcesProvider()
        {
        }

        private static readonly Lazy<Dictionary<Guid, ImageSource>> _deviceIcons = new Lazy<Dictionary<Guid, ImageSource>>(() =>
        {
            try
            {
                var guids = new List<Guid>
                {
                    OutputIcon01DeactivatedId,
                    OutputIcon02DeactivatedId,
                    OutputIcon01ActivatedId,
                    OutputIcon02ActivatedId,
                };

                // Zip pairs Guids with icons by position, so this list order must match the order
                // of MapOutputIcons. If that source yields fewer than four icons, the later Guids
                // get no entry, and any extra icons are dropped.
                return guids
                    .Zip(OemResourceController.Instance.MapOutputIcons, (id, content) => new { Key = id, Value = content }).ToDictionary(x => x.Key, x => x.Value);
            }
            catch { }

            // Any exception while reading the icons gives an empty dictionary. Lazy caches that
            // result, so the icons stay empty for the rest of the process.
            return new Dictionary<Guid, ImageSource>();
        });

        private static readonly Lazy<HashSet<IOutputIconState>> _outputIconStates = new Lazy<HashSet<IOutputIconState>>(()
            => new HashSet<IOutputIconState>()
            {
                new OutputIconState(OutputIcon01DeactivatedId, OutputIcon01ActivatedId),
                new OutputIconState(OutputIcon02DeactivatedId, OutputIcon02ActivatedId),
            });

        /// <summary>
        /// Keeps only the loaded icons whose Guid is a deactivated one from the pairings, so with
        /// all four icons loaded it holds two entries.
        /// </summary>
        private static readonly Lazy<IDictionary<Guid, ImageSource>> _deactivatedOutputIcons = new Lazy<IDictionary<Guid, ImageSource>>(()
            => _deviceIcons.Value.Where(x => Instance.DeactivatedOutputIconsId.Contains(x.Key)).ToDictionary(dict => dict.Key, dict => dict.Value));

        public Lazy<Dictionary<Guid, ImageSource>> DeviceIcons => _deviceIcons;

        public Lazy<HashSet<IOutputIconState>> OutputIconStates => _outputIconStates;

        public Lazy<IDictionary<Guid, ImageSource>> DeactivatedOutputIcons
        {
            get
            {
                return _deactivatedOutputIcons;
            }
        }

        public IEnumerable<Guid> DeactivatedOutputIconsId => OutputIconStates.Value.Select(x => x.DeactivatedIconId);

        public IEnumerable<Guid> ActivatedOutputIconsId => OutputIconStates.Value.Select(x => x.ActivatedIconId);

        public Guid GetDeactivatedOutputIconId(Guid activatedOutputIconId)
        {
            if (!ActivatedOutputIconsId.Contains(activatedOutputIconId))
            {
                throw new ArgumentException(FormattableString.Invariant($"The provided parameter is not a valid activated output icon Id ({ activatedOutputIconId })"), nameof(activatedOutputIconId));
            }

            // For example, OutputIcon02ActivatedId passes the check above and returns
            // OutputIcon02DeactivatedId from the second pairing.
            return OutputIconStates.Value.First(mis => mis.ActivatedIconId == activatedOutputIconId).DeactivatedIconId;
        }

        public Guid GetActivatedOutputIconId(Guid deactivatedOutputIconId)
        {
            if (!DeactivatedOutputIconsId.Contains(deactivatedOutputIconId))
            {
                throw new ArgumentException(FormattableString.Invariant($"The provided parameter is not a valid deactivated output icon Id ({ deactivatedOutputIconId })"), nameof(deactivatedOutputIconId));
            }

            return OutputIconStates.Value.First(mis => mis.DeactivatedIconId == deactivatedOutputIconId).ActivatedIconId;
        }
    }
}
