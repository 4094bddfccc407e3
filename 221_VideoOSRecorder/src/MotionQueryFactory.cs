/*
 * Builds and caches the motion queries used to test recorded motion data at a given time, and
 * rebuilds them when the camera's privacy mask changes. Each Find call first asks the privacy mask
 * search whether the mask changed at that time. On a change, both cached queries are disposed and
 * the selection mask is recomputed. The new selection mask merges the privacy-mask exclusions and
 * the client's search-mask exclusions onto a 64 by 64 grid and flattens the result to a boolean
 * array. Queries are then created lazily from the media processing factory with that selection
 * mask and the sensitivity fixed at construction.
 */
using System;
using System.Linq;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Configuration;
using VideoOS.Common.Integration.Media;
using VideoOS.Common.Media;

using VideoOS.Management.Common;
using VideoOS.Recorder.ObjectModel;
using PrivacyMaskConfiguration = VideoOS.Common.Integration.Media.PrivacyMaskConfiguration;

namespace VideoOS.Recorder
{
    internal sealed class MotionQueryFactory : IMotionQueryFactory, IDisposable
    {
        private IMediaProcessingFactory mediaProcessingFactory;
        private VideoOS.Recorder.ObjectModel.IPrivacyMaskSearch pMaskSearch;
        private ImageMask clientMask;

        private int motionSensitivity;

        private IHasMotionQuery motionQuery;
        private IMotionAreasQuery motionAreasQuery;
        /// <summary>
        /// Per-cell array passed to both query constructors; it is only assigned when a privacy
        /// mask change is reported, so it is null until the first such report.
        /// </summary>
        private bool[] selectionMask;

        /// <summary>
        /// The search mask and sensitivity are captured once here and never updated, so each
        /// factory serves exactly one set of search settings.
        /// </summary>
        public MotionQueryFactory(
            IMediaProcessingFactory mediaProcessingFactory, VideoOS.Recorder.ObjectModel.IPrivacyMaskSearch privacyMaskSearch, SmartSearchParams smartSearchParams)
        {
            if (mediaProcessingFactory == null)
            {
                throw new ArgumentNullException(@"mediaProcessingFactory");
            }
            if (privacyMaskSearch == null)
            {
                throw new ArgumentNullException(@"privacyMaskSearch");
            }
            if (smartSearchParams == null)
            {
                throw new ArgumentNullException(@"smartSearchParams");
            }

            this.mediaProcessingFactory = mediaProcessingFactory;
            this.pMaskSearch = privacyMaskSearch;
            clientMask = smartSearchParams.searchMask;

            motionSensitivity = smartSearchParams.sensitivity;
        }

        #region IMotionQueryFactory Members

        public IHasMotionQuery FindHasMotionQueryForTime(DateTime time)
        {
            // Must run before the cache check so that a mask change at this time discards the
            // stale query instead of returning it.
            CheckForPrivacyMaskChanged(time);
            // Note, no dependency for sesitisity change here, since client is starting a new search in case sesitivity changes
            if (motionQuery == null)
            {
                motionQuery = mediaProcessingFactory.CreateMotionQuery(selectionMask, motionSensitivity);
            }
            return motionQuery;
        }

        public IMotionAreasQuery FindMotionAreaQueryForTime(DateTime time)
        {
            CheckForPrivacyMaskChanged(time);
            if (motionAreasQuery == null)
            {
                motionAreasQuery = mediaProcessingFactory.CreateMotionAreaQuery(selectionMask, motionSensitivity);
            }
            return motionAreasQuery;
        }
        #endregion

        /// <summary>
        /// A non-null configuration is treated as a change: both cached queries are disposed and
        /// cleared, so the next Find call builds fresh ones against the new selection mask.
        /// </summary>
        private void CheckForPrivacyMaskChanged(DateTime time)
        {
            PrivacyMaskConfiguration maskConfig = pMaskSearch.FindMaskIfChanged(time);
            if (maskConfig != null)
            {
                motionQuery?.Dispose();
                motionQuery = null;
                motionAreasQuery?.Dispose();
                motionAreasQuery = null;

                selectionMask = GetAreaToInclude(maskConfig, clientMask);
            }
        }


        internal static bool[] GetAreaToInclude(PrivacyMaskConfiguration privacyMask, ImageMask searchMask)
        {
            return GetCombinedGridArea(privacyMask, searchMask).GetRegionsAsBooleanArray(true);
        }

        /// <summary>
        /// The privacy exclusions are merged with the client's exclusions first, and that result is
        /// merged with a new 64 by 64 grid, the same size the search handler reports motion areas
        /// against.
        /// </summary>
        internal static FillableGridArea GetCombinedGridArea(PrivacyMaskConfiguration privacyMask, ImageMask searchMask)
        {
            FillableGridArea excludeGridBasedOnPrivacyMask = GetPrivacyMaskAsGridArea(privacyMask);
            FillableGridArea excludeGridArea = GetExcludeRegionsAsGridArea(searchMask);
            FillableGridArea fullExcludeGridArea = FillableGridArea.MergeGridAreas(excludeGridBasedOnPrivacyMask, excludeGridArea);

            FillableGridArea fullGridArea = FillableGridArea.MergeGridAreas(fullExcludeGridArea,new FillableGridArea(64, 64));

            return fullGridArea;
        }
        /// <summary>
        /// Returns null when there is no configuration or no mask is defined; otherwise it sets
        /// every cell belonging to a mask method that is not included in motion detection.
        /// </summary>
        internal static FillableGridArea GetPrivacyMaskAsGridArea(PrivacyMaskConfiguration privacyMask)
        {
            FillableGridArea privacyMaskArea = null;
            if (privacyMask != null && privacyMask.IsMaskDefined)
            {
                privacyMaskArea = new FillableGridArea(privacyMask.Mask.NumberOfXCells, privacyMask.Mask.NumberOfYCells);
                foreach (VideoOS.Management.Common.PrivacyMask.Cell cell in privacyMask.Mask.Methods.Where(m => !m.IncludedInMotionDetection).SelectMany(m => m.Cells))
                {
                    privacyMaskArea.SetRegion(cell.X, cell.Y, true);
                }
            }
            return privacyMaskArea;
        }

        /// <summary>
        /// Cell (x, y) is read from index y * Width + x and counts as excluded only for the
        /// character '1'. For example, with width 3, cell (1, 2) reads character 7. The manager
        /// checks that the string holds at least Width * Height characters.
        /// </summary>
        internal static FillableGridArea GetExcludeRegionsAsGridArea(ImageMask searchMask)
        {
            FillableGridArea region = new FillableGridArea(searchMask.Size.Width, searchMask.Size.Height);
            for (int y = 0; y < searchMask.Size.Height; y++)
            {
                for (int x = 0; x < searchMask.Size.Width; x++)
                {
                    bool exclude = searchMask.Mask[y * searchMask.Size.Width + x] == '1';
                    region.SetRegion(x, y, exclude);
                }
            }
            return region;
        }

        /// <summary>
        /// Queries are disposed only on the explicit Dispose path; the references are cleared
        /// either way so the factory cannot hand them out again.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                motionQuery?.Dispose();
                motionAreasQuery?.Dispose();
            }
            motionQuery = null;
            motionAreasQuery = null;
            pMaskSearch = null;
            clientMask = null;
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
