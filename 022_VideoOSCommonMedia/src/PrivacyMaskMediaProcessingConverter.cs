/*
 * Turns a configured privacy mask into the IPrivacyMaskSource that the image code applies. The
 * grid size is taken from the mask's column count. Each masking method becomes one selector that
 * lists its cells as points: solid methods use the shared solid colour, and blurring methods have
 * their level converted to a pixelation strength. The result is a small holder of the grid size
 * and selectors.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using VideoOS.Management.Common;
using VideoOS.Platform.MediaProcessing;
using MgmtObj = VideoOS.Management.Common;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Converts media processing classes to privacy masking client classes.
    /// </summary>
    public static class PrivacyMaskMediaProcessingConverter
    {
        /// <summary>
        /// Converts enable flag and <see cref="IPrivacyMaskSource"/> to source accepted by privacy masking module.
        /// </summary>
        /// <param name="enabled">If set to true, defines that privacy mask should be enabled for media.</param>
        /// <param name="privacyMask">Privacy mask config (cell/method selection etc).</param>
        /// <returns>Privacy mask source accepted by media processing module.</returns>
        public static VideoOS.Platform.MediaProcessing.IPrivacyMaskSource Transform(bool enabled, PrivacyMask privacyMask)
        {
            // Null means no masking; TranscoderBase skips applying a mask when it gets null.
            if (!enabled || privacyMask == null || privacyMask.Cells.Count() == 0)
                return null;

            IPrivacyMaskSource.GridSize gridSize;
            // Only the X cell count is examined, and only 1, 8, 16, 32 or 64 are accepted; any
            // other count throws.
            switch (privacyMask.NumberOfXCells)
            {
                case 1:
                    gridSize = IPrivacyMaskSource.GridSize.Size_1x1;
                    break;
                case 8:
                    gridSize = IPrivacyMaskSource.GridSize.Size_8x8;
                    break;
                case 16:
                    gridSize = IPrivacyMaskSource.GridSize.Size_16x16;
                    break;
                case 32:
                    gridSize = IPrivacyMaskSource.GridSize.Size_32x32;
                    break;
                case 64:
                    gridSize = IPrivacyMaskSource.GridSize.Size_64x64;
                    break;
                default:
                    throw new InvalidOperationException("Unexpected privacy mask size");
            }

            var selectors = new List<IPrivacyMaskSource.MaskSelectorBase>();
            // Selectors keep the order of Methods, one selector per method.
            foreach (var method in privacyMask.Methods)
            {
                switch (method.MaskType)
                {
                    case MaskType.Solid:
                        {
                            // Every solid method uses the same PrivacyMask.SolidColor, and its
                            // cells become grid points with X and Y unchanged.
                            var solidSelector = new IPrivacyMaskSource.SolidMaskSelector(PrivacyMask.SolidColor, from cell in method.Cells let point = new Point(cell.X, cell.Y) select point);
                            selectors.Add(solidSelector);
                            break;
                        }
                    case MaskType.Blurring:
                        {
                            // The method is cast to BlurMaskingMethod to read its level. For
                            // example, level 3 becomes pixelation 10, and a level outside 1 to 10
                            // throws ArgumentOutOfRangeException.
                            var blurrySelector = new IPrivacyMaskSource.BlurryMaskSelector(PrivacyMaskBlurringLevelConverter.Transform(((BlurMaskingMethod)method).Level), from cell in method.Cells let point = new Point(cell.X, cell.Y) select point);
                            selectors.Add(blurrySelector);
                            break;
                        }
                    default:
                        throw new InvalidOperationException("Unexpected privacy mask method");
                }
            }

            return new PrivacyMaskSource(gridSize, selectors.ToArray());
        }

        /// <summary>
        /// Holds the values given to its constructor and never changes them.
        /// </summary>
        private class PrivacyMaskSource : IPrivacyMaskSource
        {
            public PrivacyMaskSource(IPrivacyMaskSource.GridSize gridSize, IEnumerable<IPrivacyMaskSource.MaskSelectorBase> selectors)
            {
                Size = gridSize;
                Selectors = selectors;
            }

            public IPrivacyMaskSource.GridSize Size { get; }

            public IEnumerable<IPrivacyMaskSource.MaskSelectorBase> Selectors { get; }
        }
    }
}
