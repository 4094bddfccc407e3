using System;

namespace VideoOS.Common.Media
{
    /// <summary>
    /// Translates privacy mask blurring level settings to the level of blur/pixelation that is needed to completely hide originally visible details.
    /// </summary>
    public static class PrivacyMaskBlurringLevelConverter
    {
        /// <summary>
        /// Transforms privacy mask blurring level settings to the level of blur/pixelation that is needed to completely hide originally visible details.
        /// </summary>
        /// <param name="level">Blurring level (1-10).</param>
        /// <returns>Pixelation level (6-24).</returns>
        public static int Transform(int level)
        {
            // Linear mapping: level n gives 4 + 2n, so level 1 gives 6 and level 10 gives 24. Any
            // other value throws.
            switch (level)
            {
                case 1:
                    return 6;
                case 2:
                    return 8;
                case 3:
                    return 10;
                case 4:
                    return 12;
                case 5:
                    return 14;
                case 6:
                    return 16;
                case 7:
                    return 18;
                case 8:
                    return 20;
                case 9:
                    return 22;
                case 10:
                    return 24;
                default:
                    throw new ArgumentOutOfRangeException("level");
            }
        }
    }
}
