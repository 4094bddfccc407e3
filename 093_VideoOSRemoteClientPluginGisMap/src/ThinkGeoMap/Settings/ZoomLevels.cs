/*
 * Builds the map's custom zoom ladder from a ThinkGeo ZoomLevelSet type in two forms: a plain list
 * of scales and a ZoomLevelSet whose CustomZoomLevels hold the same values. Both keep the type's
 * levels 03 to 14 as they are. After each of levels 14 to 19 they add a step at that level's scale
 * divided by √2. After level 20 they add ten more steps, each √2 smaller than the one before,
 * ending at level 20's scale divided by 32. Each method creates a fresh TypeZoomLevel and yields
 * 34 scales in the same order. An index into the list and an index into the set's levels name the
 * same step only as long as both methods are edited together.
 */
using System;
using System.Collections.Generic;
using ThinkGeo.Core;

namespace VideoOS.RemoteClient.Plugin.GisMap.ThinkGeoMap.Settings
{
    internal static class ZoomLevels
    {
        /// <summary>
        /// A larger map scale shows more ground, so dividing a scale by √2 zooms in by a factor of
        /// √2 in linear size.
        /// </summary>
        public static List<double> GetZoomLevels<TypeZoomLevel>() where TypeZoomLevel : ZoomLevelSet, new()
        {
            List<double> _ZoomLevels = new List<double>();

            TypeZoomLevel tz = new TypeZoomLevel();

            // Levels 01 and 02 are not used; the ladder starts at level 03.
            _ZoomLevels.Add(tz.ZoomLevel03.Scale);
            _ZoomLevels.Add(tz.ZoomLevel04.Scale);
            _ZoomLevels.Add(tz.ZoomLevel05.Scale);
            _ZoomLevels.Add(tz.ZoomLevel06.Scale);
            _ZoomLevels.Add(tz.ZoomLevel07.Scale);
            _ZoomLevels.Add(tz.ZoomLevel08.Scale);
            _ZoomLevels.Add(tz.ZoomLevel09.Scale);
            _ZoomLevels.Add(tz.ZoomLevel10.Scale);

            _ZoomLevels.Add(tz.ZoomLevel11.Scale);
            _ZoomLevels.Add(tz.ZoomLevel12.Scale);
            _ZoomLevels.Add(tz.ZoomLevel13.Scale);
            _ZoomLevels.Add(tz.ZoomLevel14.Scale);
            // This is the step between 14 and 15. When levels halve in scale, 14/√2 is their
            // geometric midpoint; for example, 1000 and 500 give about 707.
            _ZoomLevels.Add(tz.ZoomLevel14.Scale / Math.Sqrt(2)); // 15%
            _ZoomLevels.Add(tz.ZoomLevel15.Scale);
            _ZoomLevels.Add(tz.ZoomLevel15.Scale / Math.Sqrt(2)); // 30%
            _ZoomLevels.Add(tz.ZoomLevel16.Scale);
            _ZoomLevels.Add(tz.ZoomLevel16.Scale / Math.Sqrt(2)); // 60%
            _ZoomLevels.Add(tz.ZoomLevel17.Scale);
            _ZoomLevels.Add(tz.ZoomLevel17.Scale / Math.Sqrt(2)); // 120%
            _ZoomLevels.Add(tz.ZoomLevel18.Scale);
            _ZoomLevels.Add(tz.ZoomLevel18.Scale / Math.Sqrt(2)); // 240%
            _ZoomLevels.Add(tz.ZoomLevel19.Scale);
            _ZoomLevels.Add(tz.ZoomLevel19.Scale / Math.Sqrt(2)); // 480%
            _ZoomLevels.Add(tz.ZoomLevel20.Scale);
            _ZoomLevels.Add(tz.ZoomLevel20.Scale / Math.Sqrt(2)); // 960%
            // No named level beyond 20 is read. The scales come from level 20 divided by powers of
            // √2: 2 is √2², 2√2 is √2³, and so on up to 32, which is √2¹⁰.
            _ZoomLevels.Add(tz.ZoomLevel20.Scale / 2.0d);  // 1920%
            _ZoomLevels.Add(tz.ZoomLevel20.Scale / (2.0d * Math.Sqrt(2)));  // 3840%
            _ZoomLevels.Add(tz.ZoomLevel20.Scale / 4.0d);  // 7680%
            _ZoomLevels.Add(tz.ZoomLevel20.Scale / (4.0d * Math.Sqrt(2)));  // 15360%
            _ZoomLevels.Add(tz.ZoomLevel20.Scale / 8.0d);  // 30720%
            _ZoomLevels.Add(tz.ZoomLevel20.Scale / (8.0d * Math.Sqrt(2)));  // 61440%
            _ZoomLevels.Add(tz.ZoomLevel20.Scale / 16.0d);  // 122880%
            _ZoomLevels.Add(tz.ZoomLevel20.Scale / (16.0d * Math.Sqrt(2)));  // 245760%
            _ZoomLevels.Add(tz.ZoomLevel20.Scale / 32.0d);  // 491520%

            return _ZoomLevels;
        }

        /// <summary>
        /// A new, separate ZoomLevelSet is filled. The TypeZoomLevel instance is read only for its
        /// scales.
        /// </summary>
        public static ZoomLevelSet GetZoomLevelSet<TypeZoomLevel>() where TypeZoomLevel : ZoomLevelSet, new()
        {
            ZoomLevelSet _ZoomLevelSet = new ZoomLevelSet();

            TypeZoomLevel tz = new TypeZoomLevel();

            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel03.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel04.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel05.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel06.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel07.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel08.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel09.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel10.Scale));

            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel11.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel12.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel13.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel14.Scale));
            // Each custom step uses the same expression as the matching entry in GetZoomLevels.
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel14.Scale / Math.Sqrt(2))); // 15%
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel15.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel15.Scale / Math.Sqrt(2))); // 30%
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel16.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel16.Scale / Math.Sqrt(2))); // 60%
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel17.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel17.Scale / Math.Sqrt(2))); // 120%
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel18.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel18.Scale / Math.Sqrt(2))); // 240%
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel19.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel19.Scale / Math.Sqrt(2))); // 480%
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel20.Scale));
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel20.Scale / Math.Sqrt(2))); // 960%
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel20.Scale / 2.0d));  // 1920%
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel20.Scale / (2.0d * Math.Sqrt(2))));  // 3840%
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel20.Scale / 4.0d));  // 7680%
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel20.Scale / (4.0d * Math.Sqrt(2))));  // 15360%
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel20.Scale / 8.0d));  // 30720%
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel20.Scale / (8.0d * Math.Sqrt(2))));  // 61440%
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel20.Scale / 16.0d));  // 122880%
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel20.Scale / (16.0d * Math.Sqrt(2))));  // 245760%
            _ZoomLevelSet.CustomZoomLevels.Add(new ZoomLevel(tz.ZoomLevel20.Scale / 32.0d));  // 491520%

            // Name is set to the full runtime type name of TypeZoomLevel, namespace included. The
            // cast to object does not change what GetType returns.
            _ZoomLevelSet.Name = ((object)tz).GetType().ToString();

            return _ZoomLevelSet;
        }
    }
}
