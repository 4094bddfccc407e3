/*
 * Builds, on construction, a fixed catalogue of view layouts keyed by a type-name string, each
 * splitting a 1000-by-1000 unit area into rectangular view items. The constructor repeats one
 * recipe per layout: create a layout, set its type name, give it an empty item list, decode its
 * icon, and fill the list by hand through AddItem or as an even grid through GenerateAndAddItems.
 * It then wraps the layout with a group whose Id is parsed from one of the static id strings, and
 * adds the pair under a key derived from the type name. AddItem is the only place items are
 * created, and both helpers append to the list the layout already holds, so that list must be
 * assigned before either is called. Fifteen entries are present once the constructor returns.
 */
using System;
using System.Collections.Generic;

namespace VideoOS.Common.SharedComponent.Data
{
    /// <summary>
    /// Dictionary of known view layouts inherits from Dictionary
    /// </summary>
    [Serializable]
    public class KnownViewLayouts : Dictionary<string, VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData>
    {
        /// <summary>
        /// The 4:3 format viewlayout id
        /// </summary>
        public static string LayoutGroup4x3 = "7EB5B9CC-D56F-4785-BA72-4E71FADA8C6B";
        /// <summary>
        /// The 16:9 format viewlayout id
        /// </summary>
        public static string LayoutGroup16x9 = "14C3A703-6835-4843-B18C-8DB95436A80C";
        /// <summary>
        /// The Custom viewlayout id
        /// </summary>
        public static string LayoutGroupCustom = "9ABA35C0-6AE1-446f-8CCF-25B2208E14C9";

        /// <summary>
        /// Appends one view item whose rectangle uses the constructor's 0 to 1000 units; for
        /// example AddItem(ref layout, 750, 333, 250, 333) covers x 750 to 1000 and y 333 to 666.
        /// Nothing is checked, so overlapping or out-of-range rectangles are stored exactly as
        /// given. The call throws NullReferenceException if layout.ViewItems has not been assigned
        /// first.
        /// </summary>
        private void AddItem(ref VideoOS.RemoteClient.Data.ViewLayout.ViewLayout layout, int x, int y, int width, int height)
        {
            // A fresh item is made on every call, so no two layouts or entries share an item
            // object.
            VideoOS.RemoteClient.Data.ViewLayout.ViewItem item = new VideoOS.RemoteClient.Data.ViewLayout.ViewItem();
            // Position holds the corner the constructor's tilings treat as top-left: the first
            // item of each layout sits at (0, 0), and later items sit at that offset plus the
            // sizes before them.
            item.Position = new System.Drawing.Point(x, y);
            // Size is the extent from Position, so the far edge is x + width; in 1p3Wide, 0 + 750
            // meets the next column at 750.
            item.Size = new System.Drawing.Size(width, height);
            // The list keeps insertion order, which is the order of the constructor's calls or the
            // grid loops, so an item's index depends on that order.
            layout.ViewItems.Add(item);
        }

        /// <summary>
        /// Fills layout with a grid of equal cells; width is the column count and height the row
        /// count, not pixel sizes. Cell size and step both use integer division of 1000, so 3
        /// columns give 333-wide cells at x 0, 333 and 666 that end at 999. A zero or negative
        /// count makes its loop run no times and adds nothing. Because every division sits inside
        /// the inner loop, a zero count never reaches a division by zero.
        /// </summary>
        private void GenerateAndAddItems(ref VideoOS.RemoteClient.Data.ViewLayout.ViewLayout layout, int width, int height)
        {
            // Rows form the outer loop, so items are appended row by row: in a 4-column grid, the
            // item at index row * 4 + col sits in that row and column.
            for (int row = 0; row < height; row++)
            {
                for (int col = 0; col < width; col++)
                {
                    // For example, with GenerateAndAddItems(ref layout, 4, 3), row 1 and col 2
                    // give position (500, 333) and size 250 by 333.
                    AddItem(ref layout, (1000 / width) * col, (1000 / height) * row, 1000 / width, 1000 / height);
                }
            }
        }


        /// <summary>
        /// Constructor, initialize with a list of known view layouts
        /// </summary>
        public KnownViewLayouts()
        {
            // 1x1
            VideoOS.RemoteClient.Data.ViewLayout.ViewLayout layout = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayout();
            // The type name also forms the dictionary key below, so each layout built here needs a
            // distinct ViewLayoutType. Otherwise Dictionary.Add throws ArgumentException for the
            // duplicate key and construction fails.
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout1x1";
            // The list must exist before AddItem runs, because AddItem only appends to it and
            // never creates it.
            layout.ViewItems = new System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>();
            // The embedded Base64 text is decoded into fresh icon bytes on every construction.
            // Malformed text would make Convert.FromBase64String throw FormatException out of the
            // constructor.
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAOxJREFUOE+lk9EKgkAQRf2n/qlfjkAKg6KCykzTrGbasza17UNBKwzrg/fec0fNstRrNBprymSIRUTvoq+Te5vLTZVp3TT9MFUvWnbqg38aYPS3AQlGYukkM7tOvhPYXsygvg7Ye8St6vb8pYL1xoRkTKw3BojXTUSAiGWGS8OgcgaIfLLDRrysh/lYYmhwvolP5gHDtmQvdulFHREggOD9qgYDhJtW/CDEAPGsighCA/qGH5chcy7czCvR/BgR0BUCztJ1NWQ6r569LTk/qk7LiICuGFhnhLYwUouTemySEU8OAUHSv5D6MybrH5/6pi+poiTGAAAAAElFTkSuQmCC");
            // A single item covers the whole 1000 by 1000 area.
            AddItem(ref layout, 0, 0, 1000, 1000);
            VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup group = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            // new Guid parses the public static string when this line runs, so the Id follows
            // whatever the field holds at that moment. An unparsable value throws FormatException
            // here.
            group.Id = new Guid(LayoutGroup4x3);
            // The layout travels with its group into the stored data. Every block below assigns
            // new layout and group instances to these variables, so no two entries share either
            // object.
            VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData viewLayoutData = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData(null, "", layout, group);
            // Builds a key in type-name, assembly-name form, for example
            // "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout1x1,
            // VideoOS.RemoteClient.Application". Invariant culture keeps the formatting
            // independent of the current culture, and lookups need the exact casing because the
            // default string comparer is ordinal.
            string key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            // Add, unlike the indexer, refuses a key that is already present instead of
            // overwriting it.
            Add(key, viewLayoutData);

            // 1p3wide
            layout = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout1p3Wide";
            group = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            // This layout, like 1p8Wide, 2p4Wide and 4x3Wide, uses the 16:9 group id, while the
            // other eleven entries use the 4:3 id.
            group.Id = new Guid(LayoutGroup16x9);
            layout.ViewItems = new System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAATVJREFUOE+lk+tOwzAUg8cz8bI8GNIkhBAMNgZovd/SbcfYSRpB4V8quZOmfrbPSXsDYJN33d5hkyPB68v4x5W3MzVfgekCjGdW5bPNDFTOvHzw2sAIeZjgLJAaCHfRoHJAMQX9MVDyJSY7uii5F8zUmqCA02T4GuH1y0CpglXZLcn87ThHQ7hcEtf7ksvP2o4GS+2Wyc1sKGlwigbH3rCPSg3SsiLcM1lwTQXY8Bkr73tg1wYlg6X2wBk0szatmQuCShb8TlDArjM8N0HJYFIyQcEtVSmZoBb1MRph1u5i4n87GDiDNt1yXn9MPOMAAwcm+9rR4LE2PFTwSg10xv4FiZU9PBCm3gi+sPZTEwCB2zIoGQQ4vByCj4KZ+iqYyxKsZAHb0nBfwCsZZH0L+hpzlAUr+BsFrvgedUxPxAAAAABJRU5ErkJggg==");
            // One 750 by 1000 item fills the left side. The three stacked 250-wide cells on its
            // right are 333 high at y 0, 333 and 666, so they reach y 999.
            AddItem(ref layout, 0, 0, 750, 1000);
            AddItem(ref layout, 750, 0, 250, 333);
            AddItem(ref layout, 750, 333, 250, 333);
            AddItem(ref layout, 750, 666, 250, 333);
            // Reassigning viewLayoutData and key after each Add does not change what the
            // dictionary already stored for earlier entries.
            viewLayoutData = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData(null, "", layout, group);
            key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(key, viewLayoutData);

            // 1p5
            layout = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout1p5";
            group = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAANhJREFUOE+tk4EKgkAQRP0n/6lfjiCKoqKCysTMzHa757lyiRSkwnAivtnZQaNo6BXHEx2iCFhE9CXantybHpUq4r2s1FppKZoU/tlPg6cz+9sA2JJYAiajUyHfE1j00KCvq94VDM7d7uyMCfDZTUbHXHV/6yQAoswQNgMgDIgNvM28PkoMDfJKmrb9vmZg8MZNX2VBglG+A3ZlBU4MrenDXdq4xF47LVPR+bXTQdoYcFphREY7J54Re5Gqg1VnSacDJpLAvjCDbSoGHpYanl7G6mDozziYfwP5ZXpeZC+xYwAAAABJRU5ErkJggg==");
            // A 666 by 666 main item sits top-left, followed by five 333 cells: two down its right
            // side and three across the bottom row. Together they form a 3 by 3 grid in which the
            // main item spans four cells.
            AddItem(ref layout, 0, 0, 666, 666);
            AddItem(ref layout, 666, 0, 333, 333);
            AddItem(ref layout, 666, 333, 333, 333);
            AddItem(ref layout, 0, 666, 333, 333);
            AddItem(ref layout, 333, 666, 333, 333);
            AddItem(ref layout, 666, 666, 333, 333);
            viewLayoutData = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData(null, "", layout, group);
            key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(key, viewLayoutData);

            // 1p7
            layout = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout1p7";
            group = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAANxJREFUOE+tk/0KgkAQxH0n3ykfOYIIIowKLDO/MttpR9njEizoEhbvn5n9zZxGUegTxwuETESxiOApcG+ebe49wKl1qg7DsqIT5O14/mrwULOfDSg2Em4fCRIvcjJPYOhmUKqbYWcNcKo/RJjmpomfm+JDJe8dUMQyfTGLKxT7rIVxspaimQi+Qd3LkJdiYpuBYae6fVtOCCgggZVFsW0/NgIOhbw6ijeF18FfPiRuIwHNcs1KbEPea2lpCYe9vgKrfHILzGoGJjaDHcU3OGyKlxevg6AIoT9jsP4FksJ45fF/i0gAAAAASUVORK5CYII=");
            // A 750 by 750 main item comes first, then seven 250 cells: three down the right at y
            // 0, 250 and 500, and four across the bottom row. Together they form a 4 by 4 grid in
            // which the main item spans nine cells.
            AddItem(ref layout, 0, 0, 750, 750);
            AddItem(ref layout, 750, 0, 250, 250);
            AddItem(ref layout, 750, 250, 250, 250);
            AddItem(ref layout, 750, 500, 250, 250);
            AddItem(ref layout, 0, 750, 250, 250);
            AddItem(ref layout, 250, 750, 250, 250);
            AddItem(ref layout, 500, 750, 250, 250);
            AddItem(ref layout, 750, 750, 250, 250);
            viewLayoutData = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData(null, "", layout, group);
            key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(key, viewLayoutData);

            // 1p8wide
            layout = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout1p8Wide";
            group = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            // This is the same 16:9 id as 1p3Wide, so both layouts report equal group Ids while
            // holding separate group objects.
            group.Id = new Guid(LayoutGroup16x9);
            layout.ViewItems = new System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAANhJREFUOE/Fk+sKgkAQhX0n3ykfOQIJukJBpeattJn27DQ0qYHgD4WDu+h3Zs6sBsHsVxgueIoCwETEL2Iv7HVt70Ujz5KavS41+f1fg0crhqq8EeAKuGI+l2LoDKJeBAsBVPWjRt8OtCJewrpyyp4iVIXwDJUPuegngjUoW2JkBoy81gDgviDe5p0ZANAhKqzVTxUxhIowALzOTAdDcxh3tGYGqKYdJO6INDOMjp/cWKNynDKvks4MkFUNAOsxAdq5tjd3AeKUPLy8mRmMa3f4i539V5rewBuIffGYxWKF2wAAAABJRU5ErkJggg==");
            // Items here are added row by row, not main item first. The 500 by 666 main item at x
            // 250 is added second, between the top-left and top-right 250 by 333 cells, so its
            // list index is 1.
            AddItem(ref layout, 0, 0, 250, 333);
            AddItem(ref layout, 250, 0, 500, 666);
            AddItem(ref layout, 750, 0, 250, 333);
            AddItem(ref layout, 0, 333, 250, 333);
            AddItem(ref layout, 750, 333, 250, 333);
            // The bottom row of four 250 by 333 cells, added after this one, spans the full width
            // below the main item.
            AddItem(ref layout, 0, 666, 250, 333);
            AddItem(ref layout, 250, 666, 250, 333);
            AddItem(ref layout, 500, 666, 250, 333);
            AddItem(ref layout, 750, 666, 250, 333);
            viewLayoutData = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData(null, "", layout, group);
            key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(key, viewLayoutData);

            // 2p4wide
            layout = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout2p4Wide";
            group = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup16x9);
            layout.ViewItems = new System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAANdJREFUOE/Fk9sKwjAQRPtP/Sf9ZBFE8AoKaq29aUvWnMRtY9WX9sHCkDRhZmcnSRT9/YvjiYxBBNkYYyEfUGH28lokq40klTicKuMK/xS4N9I6QwAyOEMuRY6F37cC06/VIYUO+IcUAm7rgIraBvMycEBVoORdJgLeWlABxqIxrmd1EApA3OZG1lkvAwgaFvP00QkcSiMABwhAXqaBA3oZdpRBBloRF4k9Imyr6P5VeXH1a4zzpJcBZ+vvRBeYCmys7dVNHJE1yLNLkMEw+/4G//0pjTfwBNx//nNsuThGAAAAAElFTkSuQmCC");
            // Two 500 by 666 items share the top two thirds. The four 250 by 333 cells added next
            // fill the bottom third from left to right.
            AddItem(ref layout, 0, 0, 500, 666);
            AddItem(ref layout, 500, 0, 500, 666);
            AddItem(ref layout, 0, 666, 250, 333);
            AddItem(ref layout, 250, 666, 250, 333);
            AddItem(ref layout, 500, 666, 250, 333);
            AddItem(ref layout, 750, 666, 250, 333);
            viewLayoutData = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData(null, "", layout, group);
            key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(key, viewLayoutData);

            // 2p8
            layout = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout2p8";
            group = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            // This uses the 4:3 group id even though the name shares the 2p prefix with the 16:9
            // layout 2p4Wide.
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAMhJREFUOE/FUtEKwjAM7D/1n/STRRBhyEQFtc6tm2Mm9lZio6gPm2jhWNtxubukxoxd1k54DAzIRMRX4vsXe0AKXzpmH1C18b5oiV0T//+mAFShDmVgX3MPa6fvHcC2RBDbmrzzHyKA/KoAckMZ5E1FqQfDp6AiaEXfUZ9ZCh+CMiDnPKhnpXKAMWpCbFgibGtiQAqAvCxUD4ZHUO9AK7qGHiyvQ9PyMjlanJjn7mkK8rLgBnllTDivAjk7pwIgz45fmUKI8Pd1AxlLOMVxFicjAAAAAElFTkSuQmCC");
            // Two 500 by 500 items fill the top half. Eight 250 by 250 cells follow in two rows of
            // four, added left to right, top row first.
            AddItem(ref layout, 0, 0, 500, 500);
            AddItem(ref layout, 500, 0, 500, 500);
            AddItem(ref layout, 0, 500, 250, 250);
            AddItem(ref layout, 250, 500, 250, 250);
            AddItem(ref layout, 500, 500, 250, 250);
            AddItem(ref layout, 750, 500, 250, 250);
            AddItem(ref layout, 0, 750, 250, 250);
            AddItem(ref layout, 250, 750, 250, 250);
            AddItem(ref layout, 500, 750, 250, 250);
            AddItem(ref layout, 750, 750, 250, 250);
            viewLayoutData = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData(null, "", layout, group);
            key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(key, viewLayoutData);

            // 2x2
            layout = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout2x2";
            group = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAOVJREFUOE+1k9EKgkAQRf0n/6lfjkAKg6KCSk1LrGaaszZh+9DLknBZfbj3npnFLEt98nymKcowi4g+RT8n767hoYqupm4Y1QyiVa+h+L8BdyOhBRpvpxkde/lNALbvhoDW0jCeMN9UD9cfI7iZuZ3A5yYA866LCDCxzKnZAzCFZsPGvGlHfS0xDoiv1puD2drLNiJgSRD4smr7RgTtbxKEkQDMyyYimAb4vL5pR+Zcm1aNaFFHBLRBwFnZrI7MzNv33N5c1KqLKiLgigjwq8LoC6O1vGjAphnz/DwhSPoXUn/GZP8LiHGdm8dgk4sAAAAASUVORK5CYII=");
            // The grid has four 500 by 500 cells with no rounding loss, because 1000 divides
            // evenly by 2.
            GenerateAndAddItems(ref layout, 2, 2);
            viewLayoutData = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData(null, "", layout, group);
            key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(key, viewLayoutData);

            // 3x3
            layout = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout3x3";
            group = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAOdJREFUOE+lk1EKwjAQRHsn7+SVRRClgqKC2tbWai275iUuxICKpDCk+ZiZtwkpitxvMplqjgrMIuKk0cp/0H0M6p26IagZRKub+uKfARbyd0A8FiHWTjM63uQzAWZDx8y+fQTsE+Ze9XD9MoIFGDZ7m5sAzLsuIaCRw7Tm9GZ8s8PGvGmD3g4xDriO4meuney0rdmbXXvZJgQYIGAlGTPCyH7fizcSgHnZJARxAPPGIxgy69pp1Ygu6oSANggCtvhm5kXb19zWvKhV51VCwKwE2FWZ2VrLi3psmjHPzhFB1lvIfYzZ/ieTZ5c5KSQZMAAAAABJRU5ErkJggg==");
            // The grid has nine 333 by 333 cells at offsets 0, 333 and 666, so it ends at 999 in
            // both directions.
            GenerateAndAddItems(ref layout, 3, 3);
            viewLayoutData = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData(null, "", layout, group);
            key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(key, viewLayoutData);

            // 4x3wide
            layout = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayout();
            // The 4x3 in this name is the grid size passed below, not an aspect ratio; the layout
            // is grouped under the 16:9 id.
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout4x3Wide";
            group = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup16x9);
            layout.ViewItems = new System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAMlJREFUOE/FU1sKwkAM3Dv1TvbIIhTBJyio27p9aNvEzm6DacEf96OFIYQwM3lsjVn8S5IVx8CATETcE3shRIHOyzbUbcMet4Z8/lPg1U0FXRsId5Br5msV6oNAGjFC+u1AHBGBeuygeLN3BeAI55MLmIygBaqOWM+sBUA8lsR7N9uBEBABOMvMl5oYQA4BkLeF6uD/PagdiCOiHU6kZz6Pc6MDOGc588bOdoDbyp1BljOh5cOA3TPUs5w8ef1QO4h6iYv/S9ENfACk3d3luOaB+gAAAABJRU5ErkJggg==");
            // The arguments are 4 columns and 3 rows, giving twelve cells of 250 by 333 that reach
            // x 1000 and y 999.
            GenerateAndAddItems(ref layout, 4, 3);
            viewLayoutData = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData(null, "", layout, group);
            key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(key, viewLayoutData);

            // 4x4
            layout = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout4x4";
            group = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAPBJREFUOE+lkwkKwjAQRXun3skri1AURUUFta3d3GbMax2JERFJ4ZOk5G9TmiSxT5qONAYJZBHRu+hrZW8431RB61BfBpQX0bzT3vinwNWJ/SWAqrlD9uvhjjPYd/KZwC4jgKsvVjk1zgfIrequ+VKBS9abPa4I0hsygLypgwSQGKYJMLTw6xAb8qoa8DZEX6C5Se/MBfqaM2eIS+c+r4IEECzB8KkGAcjbVnqYAORpGSQwR4vtT9re4b5wmJWiWREkwJEErLnrasOi8/rZ25yzQnWSBwlwRMA6Q7SB4To/aR8bZ8jjo5cg6l+I/Rmj+Q9cAIH3DLovowAAAABJRU5ErkJggg==");
            // The grid has sixteen 250 by 250 cells, which fill the area exactly.
            GenerateAndAddItems(ref layout, 4, 4);
            viewLayoutData = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData(null, "", layout, group);
            key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(key, viewLayoutData);

            // 5x5
            layout = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout5x5";
            group = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAO9JREFUOE+tk+0KgkAQRX0n36lXjiAKA6OCSs0vzGbao66tS/RnEy7rupy5d2YxikKfOF5piCJgEdGX6LzybtX1qqg2qp6jik40a3Uw/m8BtxUSPI2+tYf7tZVlArcVYPZEZ2VfmmqAN+BG9VL/aMGC9O0noADwqfISADFMF6ZA0Y2ug/MUOy1V0WKItgAf616maesc2zpznhr3pPQScD0cfq5qdOfbuZFBgOyBd4WX4Nu0iQzonh1M9H0hus29BLgxA9bMgDYyAzsa0bN13uaqm8xLwBVRwF4VIALENXnoEBtn4PXdSRD0L4T+jMH8G97KeXS6w59FAAAAAElFTkSuQmCC");
            // The grid has twenty-five 200 by 200 cells, which fill the area exactly.
            GenerateAndAddItems(ref layout, 5, 5);
            viewLayoutData = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData(null, "", layout, group);
            key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(key, viewLayoutData);

            // 6x6
            layout = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout6x6";
            group = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAOxJREFUOE+tk/0KgjAUxX0n36lXjkAKA6MCSc0vrHbbz3ljDuqfJRzmBufjnrEkif3SdCMxSCAbY+Rl5LPyr5ieIqC36CaHZjJSjTIb/1fAH4UEjyWJf44zKEezTuCPApk90VnZt1ZNY5eDyLX/MYISmVsFdO7SukM+d0ECSJSpcSGrgD8C5KJ1WJWoAq5xJ1TbxllxVWf2hXXP2y8d6FX5ApfBCIDIOeR9EySAGLZN0xD986ONfmiMZHWQgLh0wFpZokZm5tMytzpntciuChJwRQi4O3ZNa2G45neZY+MMeXvzEkS9hdjHGM1/A0fCeZKdMmgsAAAAAElFTkSuQmCC");
            // 1000 / 6 is 166, so thirty-six 166 by 166 cells sit at offsets up to 830 and end at
            // 996.
            GenerateAndAddItems(ref layout, 6, 6);
            viewLayoutData = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData(null, "", layout, group);
            key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(key, viewLayoutData);

            // 7x7
            layout = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout7x7";
            group = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAOZJREFUOE+1k+0KgkAQRX0n36lXjkAKA6MCS80vrGbao07Y4r8l4bKL7p17ZhajKPSJ442GKMIsIvoW/a7sTcNLFbVOzTCpGkSLXsfg/xSgMgTPmWTZIsko72WdwA4buhWrXTXDzjvVa7vSgh1mtb7t3bJvzOfGI7BhYmTP0FDlhubfUlarop8hrl0lZrBvsww7c+lp7RFwPVwnK8UwW/qlE0UY+YZ5X3kEfgGbNMYl3dGhHyrRpPQISINgwpYRG2R0cqJnS05K1V3hEZBIAevZzBhJTR86YpOMeXtfEAT9C6E/Y7D/AxDFeZ3BrG4ZAAAAAElFTkSuQmCC");
            // 1000 / 7 is 142, so forty-nine 142 by 142 cells sit at offsets 0 to 852 and end at
            // 994.
            GenerateAndAddItems(ref layout, 7, 7);
            viewLayoutData = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData(null, "", layout, group);
            key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(key, viewLayoutData);

            // 8x8
            layout = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout8x8";
            group = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new System.Collections.Generic.List<VideoOS.RemoteClient.Data.ViewLayout.ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAOlJREFUOE+tk2sKwjAQhHun3skri1CUiooKalv7omrWfE1X0qC/YmHYtGF2ZjZNksQ+abqQGCSQjTHyMvKprBXDUwS0Fs3gUA1Gil5G4f828KPg4OE5QZl9lMGlN3MHfhTIvGNdo2jzK+RO5NwGEfwGYW72yE2lAeRj88WBH4GhASVBZA15XzvMhqgO3MRd93LKHR7zzqrn9Y8Z6FFpA5RPnRnBN5Qhr6vAgU5Z1XTSEH3LW9tgUxnJysABdvmhqIU9Ih0WmQ9TblXOSpFVEThAkQZUn4w6qvldRtsoQ17ePAdRdyH2Mkbz3+k6eWMaS3m+AAAAAElFTkSuQmCC");
            // 1000 / 8 is 125, so sixty-four 125 by 125 cells fill the area exactly.
            GenerateAndAddItems(ref layout, 8, 8);
            viewLayoutData = new VideoOS.RemoteClient.Data.ViewLayout.ViewLayoutData(null, "", layout, group);
            key = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            // This is the last of the fifteen Add calls. If any earlier step throws, the
            // constructor fails and no partly filled instance is returned.
            Add(key, viewLayoutData);
        }
    }
}
