/*
 * Builds a dictionary of the application's predefined view layouts, each describing how a view is
 * split into tiles on a 1000 by 1000 integer grid. The parameterless constructor creates one
 * ViewLayout per entry and fills its tile list, either with explicit AddItem calls or with
 * GenerateAndAddItems for uniform grids. It then attaches an icon and a group whose Id comes from
 * one of the three static GUID strings, wraps these in ViewLayoutData and stores the result under
 * a key derived from the layout type. The protected constructor instead restores the entries from
 * serialized data and does not rebuild any of them.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Runtime.Serialization;
using VideoOS.Shared.ViewLayout;

namespace VideoOS.RemoteClient.Data
{
    /// <summary>
    /// Marked serializable so the dictionary and its ViewLayoutData values can go through runtime
    /// serialization; the protected constructor is what rebuilds it, and because it does not chain
    /// to the parameterless one, only the stored entries come back.
    /// </summary>
    [Serializable]
    public class KnownViewLayouts : Dictionary<string, ViewLayoutData>
    {
        /// <summary>
        /// Layout Category 1
        /// </summary>
        public static string LayoutGroup4x3 = "7EB5B9CC-D56F-4785-BA72-4E71FADA8C6B";

        /// <summary>
        /// Layout Category 2
        /// </summary>
        public static string LayoutGroup16x9 = "14C3A703-6835-4843-B18C-8DB95436A80C";

        /// <summary>
        /// Custom Layout
        /// </summary>
        public static string LayoutGroupCustom = "9ABA35C0-6AE1-446f-8CCF-25B2208E14C9";

        /// <summary>
        /// Initializes a new instance of the class with the specified serialization and context.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo"/> to populate with data.</param>
        /// <param name="context">The destination (see <see cref="StreamingContext"/>) for this serialization.</param>
        protected KnownViewLayouts(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Appends one tile whose position and size are in the same 0 to 1000 coordinate space used
        /// by every layout here. ViewItems must already be assigned, which is why each block in the
        /// constructor sets it before the first call; Add on a null list would throw
        /// NullReferenceException.
        /// </summary>
        private void AddItem(ref ViewLayout layout, int x, int y, int width, int height)
        {
            ViewItem item = new ViewItem();
            item.Position = new Point(x, y);
            item.Size = new Size(width, height);
            // Items are appended, so the order of AddItem calls is the order of tiles in
            // ViewItems.
            layout.ViewItems.Add(item);
        }

        /// <summary>
        /// Fills a uniform grid of width columns by height rows; both arguments are tile counts,
        /// not pixel sizes. Tile size is 1000 divided by the count using integer division, so a
        /// count that does not divide 1000 leaves a gap at the right or bottom edge: for 3 columns
        /// each tile is 333 wide at x 0, 333 and 666, ending at 999. A count of zero throws
        /// DivideByZeroException.
        /// </summary>
        private void GenerateAndAddItems(ref ViewLayout layout, int width, int height)
        {
            // Rows are the outer loop, so tiles are added left to right row by row, and the tile
            // at column c of row r ends up at index r * width + c in ViewItems.
            for (int r = 0; r < height; r += 1)
            {
                for (int c = 0; c < width; c += 1)
                {
                    // The division is done before the multiplication, so every offset is an exact
                    // multiple of the tile size and neighbouring tiles touch without overlapping;
                    // for width 3 and c 2 this gives 1000 / 3 * 2 = 333 * 2 = 666, where the
                    // previous tile (333 + 333) ends.
                    AddItem(ref layout, 1000 / width * c, 1000 / height * r, 1000 / width, 1000 / height);
                }
            }
        }

        /// <summary>
        /// Builds the fifteen predefined layouts in a fixed sequence, each block ending with Add.
        /// Dictionary.Add throws ArgumentException on a repeated key, so every ViewLayoutType
        /// string must stay distinct. Group Ids are parsed from the static GUID strings at the
        /// moment this runs, so a changed value there gives a different Id, and a malformed one
        /// throws FormatException from the Guid constructor.
        /// </summary>
        public KnownViewLayouts()
        {
            // These locals are reassigned in every block; a new ViewLayout and ViewLayoutGroup are
            // created each time, so no two entries share a layout or group object.
            ViewLayout layout;
            ViewLayoutGroup group;
            ViewLayoutData layoutData;
            string layoutName;

            layout = new ViewLayout();
            // This type string also becomes the prefix of the dictionary key built at the end of
            // the block.
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout1x1";
            layout.ViewItems = new List<ViewItem>();
            // The icon is decoded from Base64 into a byte array every time the constructor runs;
            // an invalid string would throw FormatException here.
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAOxJREFUOE+lk9EKgkAQRf2n/qlfjkAKg6KCykzTrGbasza17UNBKwzrg/fec0fNstRrNBprymSIRUTvoq+Te5vLTZVp3TT9MFUvWnbqg38aYPS3AQlGYukkM7tOvhPYXsygvg7Ye8St6vb8pYL1xoRkTKw3BojXTUSAiGWGS8OgcgaIfLLDRrysh/lYYmhwvolP5gHDtmQvdulFHREggOD9qgYDhJtW/CDEAPGsighCA/qGH5chcy7czCvR/BgR0BUCztJ1NWQ6r569LTk/qk7LiICuGFhnhLYwUouTemySEU8OAUHSv5D6MybrH5/6pi+poiTGAAAAAElFTkSuQmCC");
            // A single tile covering the whole 1000 by 1000 area.
            AddItem(ref layout, 0, 0, 1000, 1000);
            group = new ViewLayoutGroup();
            // The 1x1 layout is filed under LayoutGroup4x3.
            group.Id = new Guid(LayoutGroup4x3);
            // Every entry passes null and an empty string as the first two arguments; only the
            // layout and group differ between entries.
            layoutData = new ViewLayoutData(null, "", layout, group);
            // The key is the type string followed by ", VideoOS.RemoteClient.Application", for
            // example "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout1x1,
            // VideoOS.RemoteClient.Application". InvariantCulture keeps the key the same whatever
            // the current culture is.
            layoutName = String.Format(CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(layoutName, layoutData);
            //1x1

            layout = new ViewLayout();
            // This layout and the other ones whose type ends in Wide go into LayoutGroup16x9;
            // every other layout uses LayoutGroup4x3.
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout1p3Wide";
            group = new ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup16x9);
            layout.ViewItems = new List<ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAATVJREFUOE+lk+tOwzAUg8cz8bI8GNIkhBAMNgZovd/SbcfYSRpB4V8quZOmfrbPSXsDYJN33d5hkyPB68v4x5W3MzVfgekCjGdW5bPNDFTOvHzw2sAIeZjgLJAaCHfRoHJAMQX9MVDyJSY7uii5F8zUmqCA02T4GuH1y0CpglXZLcn87ThHQ7hcEtf7ksvP2o4GS+2Wyc1sKGlwigbH3rCPSg3SsiLcM1lwTQXY8Bkr73tg1wYlg6X2wBk0szatmQuCShb8TlDArjM8N0HJYFIyQcEtVSmZoBb1MRph1u5i4n87GDiDNt1yXn9MPOMAAwcm+9rR4LE2PFTwSg10xv4FiZU9PBCm3gi+sPZTEwCB2zIoGQQ4vByCj4KZ+iqYyxKsZAHb0nBfwCsZZH0L+hpzlAUr+BsFrvgedUxPxAAAAABJRU5ErkJggg==");
            // One large tile fills the left three quarters of the width at full height.
            AddItem(ref layout, 0, 0, 750, 1000);
            // The right quarter is split into three 250 wide tiles stacked at y 0, 333 and 666; at
            // height 333 the last one ends at 999, one unit short of the bottom.
            AddItem(ref layout, 750, 0, 250, 333);
            AddItem(ref layout, 750, 333, 250, 333);
            AddItem(ref layout, 750, 666, 250, 333);
            layoutData = new ViewLayoutData(null, "", layout, group);
            layoutName = String.Format(CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(layoutName, layoutData);
            //1 + 3 Wide

            layout = new ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout1p5";
            group = new ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new List<ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAANhJREFUOE+tk4EKgkAQRP0n/6lfjiCKoqKCysTMzHa757lyiRSkwnAivtnZQaNo6BXHEx2iCFhE9CXantybHpUq4r2s1FppKZoU/tlPg6cz+9sA2JJYAiajUyHfE1j00KCvq94VDM7d7uyMCfDZTUbHXHV/6yQAoswQNgMgDIgNvM28PkoMDfJKmrb9vmZg8MZNX2VBglG+A3ZlBU4MrenDXdq4xF47LVPR+bXTQdoYcFphREY7J54Re5Gqg1VnSacDJpLAvjCDbSoGHpYanl7G6mDozziYfwP5ZXpeZC+xYwAAAABJRU5ErkJggg==");
            // A 666 by 666 main tile sits in the top left of a 3 by 3 grid of 333 cells, taking
            // the place of the top-left 2 by 2 cells. Two tiles fill the right column and three
            // fill the bottom row, and the last tile ends at 999 on both axes.
            AddItem(ref layout, 0, 0, 666, 666);
            AddItem(ref layout, 666, 0, 333, 333);
            AddItem(ref layout, 666, 333, 333, 333);
            AddItem(ref layout, 0, 666, 333, 333);
            AddItem(ref layout, 333, 666, 333, 333);
            AddItem(ref layout, 666, 666, 333, 333);
            layoutData = new ViewLayoutData(null, "", layout, group);
            layoutName = String.Format(CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(layoutName, layoutData);
            //1 + 5

            layout = new ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout1p7";
            group = new ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new List<ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAANxJREFUOE+tk/0KgkAQxH0n3ykfOYIIIowKLDO/MttpR9njEizoEhbvn5n9zZxGUegTxwuETESxiOApcG+ebe49wKl1qg7DsqIT5O14/mrwULOfDSg2Em4fCRIvcjJPYOhmUKqbYWcNcKo/RJjmpomfm+JDJe8dUMQyfTGLKxT7rIVxspaimQi+Qd3LkJdiYpuBYae6fVtOCCgggZVFsW0/NgIOhbw6ijeF18FfPiRuIwHNcs1KbEPea2lpCYe9vgKrfHILzGoGJjaDHcU3OGyKlxevg6AIoT9jsP4FksJ45fF/i0gAAAAASUVORK5CYII=");
            // The same pattern on a 4 by 4 grid of 250 cells: the 750 by 750 main tile replaces
            // the top-left 3 by 3 cells, three tiles run down the right column and four run across
            // the bottom. That gives 1 + 7 = 8 tiles covering exactly 1000 by 1000.
            AddItem(ref layout, 0, 0, 750, 750);
            AddItem(ref layout, 750, 0, 250, 250);
            AddItem(ref layout, 750, 250, 250, 250);
            AddItem(ref layout, 750, 500, 250, 250);
            AddItem(ref layout, 0, 750, 250, 250);
            AddItem(ref layout, 250, 750, 250, 250);
            AddItem(ref layout, 500, 750, 250, 250);
            AddItem(ref layout, 750, 750, 250, 250);
            layoutData = new ViewLayoutData(null, "", layout, group);
            layoutName = String.Format(CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(layoutName, layoutData);
            //1 + 7

            layout = new ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout1p8Wide";
            group = new ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup16x9);
            layout.ViewItems = new List<ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAANhJREFUOE/Fk+sKgkAQhX0n3ykfOQIJukJBpeattJn27DQ0qYHgD4WDu+h3Zs6sBsHsVxgueIoCwETEL2Iv7HVt70Ujz5KavS41+f1fg0crhqq8EeAKuGI+l2LoDKJeBAsBVPWjRt8OtCJewrpyyp4iVIXwDJUPuegngjUoW2JkBoy81gDgviDe5p0ZANAhKqzVTxUxhIowALzOTAdDcxh3tGYGqKYdJO6INDOMjp/cWKNynDKvks4MkFUNAOsxAdq5tjd3AeKUPLy8mRmMa3f4i539V5rewBuIffGYxWKF2wAAAABJRU5ErkJggg==");
            // Tiles are listed in reading order on a 4 column by 3 row grid of 250 by 333 cells.
            // The 500 by 666 tile at (250, 0) takes the middle two columns of the top two rows,
            // with two tiles on each side of it and four across the bottom row, 9 tiles in all.
            AddItem(ref layout, 0, 0, 250, 333);
            AddItem(ref layout, 250, 0, 500, 666);
            AddItem(ref layout, 750, 0, 250, 333);
            AddItem(ref layout, 0, 333, 250, 333);
            AddItem(ref layout, 750, 333, 250, 333);
            AddItem(ref layout, 0, 666, 250, 333);
            AddItem(ref layout, 250, 666, 250, 333);
            AddItem(ref layout, 500, 666, 250, 333);
            AddItem(ref layout, 750, 666, 250, 333);
            layoutData = new ViewLayoutData(null, "", layout, group);
            layoutName = String.Format(CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(layoutName, layoutData);
            //1 + 8 Wide

            layout = new ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout2p4Wide";
            group = new ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup16x9);
            layout.ViewItems = new List<ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAANdJREFUOE/Fk9sKwjAQRPtP/Sf9ZBFE8AoKaq29aUvWnMRtY9WX9sHCkDRhZmcnSRT9/YvjiYxBBNkYYyEfUGH28lokq40klTicKuMK/xS4N9I6QwAyOEMuRY6F37cC06/VIYUO+IcUAm7rgIraBvMycEBVoORdJgLeWlABxqIxrmd1EApA3OZG1lkvAwgaFvP00QkcSiMABwhAXqaBA3oZdpRBBloRF4k9Imyr6P5VeXH1a4zzpJcBZ+vvRBeYCmys7dVNHJE1yLNLkMEw+/4G//0pjTfwBNx//nNsuThGAAAAAElFTkSuQmCC");
            // Two 500 by 666 tiles split the top two thirds side by side, and four 250 by 333
            // tiles share the bottom row.
            AddItem(ref layout, 0, 0, 500, 666);
            AddItem(ref layout, 500, 0, 500, 666);
            AddItem(ref layout, 0, 666, 250, 333);
            AddItem(ref layout, 250, 666, 250, 333);
            AddItem(ref layout, 500, 666, 250, 333);
            AddItem(ref layout, 750, 666, 250, 333);
            layoutData = new ViewLayoutData(null, "", layout, group);
            layoutName = String.Format(CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(layoutName, layoutData);
            //2 + 4 Wide

            layout = new ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout2p8";
            group = new ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new List<ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAMhJREFUOE/FUtEKwjAM7D/1n/STRRBhyEQFtc6tm2Mm9lZio6gPm2jhWNtxubukxoxd1k54DAzIRMRX4vsXe0AKXzpmH1C18b5oiV0T//+mAFShDmVgX3MPa6fvHcC2RBDbmrzzHyKA/KoAckMZ5E1FqQfDp6AiaEXfUZ9ZCh+CMiDnPKhnpXKAMWpCbFgibGtiQAqAvCxUD4ZHUO9AK7qGHiyvQ9PyMjlanJjn7mkK8rLgBnllTDivAjk7pwIgz45fmUKI8Pd1AxlLOMVxFicjAAAAAElFTkSuQmCC");
            // Two 500 by 500 tiles take the top half; the bottom half is a 4 by 2 grid of 250 by
            // 250 tiles added row by row, giving 10 tiles.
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
            layoutData = new ViewLayoutData(null, "", layout, group);
            layoutName = String.Format(CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(layoutName, layoutData);
            //2 + 8

            layout = new ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout2x2";
            group = new ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new List<ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAOVJREFUOE+1k9EKgkAQRf0n/6lfjkAKg6KCSk1LrGaaszZh+9DLknBZfbj3npnFLEt98nymKcowi4g+RT8n767hoYqupm4Y1QyiVa+h+L8BdyOhBRpvpxkde/lNALbvhoDW0jCeMN9UD9cfI7iZuZ3A5yYA866LCDCxzKnZAzCFZsPGvGlHfS0xDoiv1puD2drLNiJgSRD4smr7RgTtbxKEkQDMyyYimAb4vL5pR+Zcm1aNaFFHBLRBwFnZrI7MzNv33N5c1KqLKiLgigjwq8LoC6O1vGjAphnz/DwhSPoXUn/GZP8LiHGdm8dgk4sAAAAASUVORK5CYII=");
            // Uniform grids use GenerateAndAddItems instead of listing each tile; 2 by 2 gives
            // four 500 by 500 tiles with no remainder.
            GenerateAndAddItems(ref layout, 2, 2);
            layoutData = new ViewLayoutData(null, "", layout, group);
            layoutName = String.Format(CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(layoutName, layoutData);
            //2x2

            layout = new ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout3x3";
            group = new ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new List<ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAOdJREFUOE+lk1EKwjAQRHsn7+SVRRClgqKC2tbWai275iUuxICKpDCk+ZiZtwkpitxvMplqjgrMIuKk0cp/0H0M6p26IagZRKub+uKfARbyd0A8FiHWTjM63uQzAWZDx8y+fQTsE+Ze9XD9MoIFGDZ7m5sAzLsuIaCRw7Tm9GZ8s8PGvGmD3g4xDriO4meuney0rdmbXXvZJgQYIGAlGTPCyH7fizcSgHnZJARxAPPGIxgy69pp1Ygu6oSANggCtvhm5kXb19zWvKhV51VCwKwE2FWZ2VrLi3psmjHPzhFB1lvIfYzZ/ieTZ5c5KSQZMAAAAABJRU5ErkJggg==");
            // 3 by 3 yields nine 333 by 333 tiles at 0, 333 and 666 on each axis, leaving a
            // one-unit strip at the right and bottom.
            GenerateAndAddItems(ref layout, 3, 3);
            layoutData = new ViewLayoutData(null, "", layout, group);
            layoutName = String.Format(CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(layoutName, layoutData);
            //3x3

            layout = new ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout4x3Wide";
            group = new ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup16x9);
            layout.ViewItems = new List<ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAMlJREFUOE/FU1sKwkAM3Dv1TvbIIhTBJyio27p9aNvEzm6DacEf96OFIYQwM3lsjVn8S5IVx8CATETcE3shRIHOyzbUbcMet4Z8/lPg1U0FXRsId5Br5msV6oNAGjFC+u1AHBGBeuygeLN3BeAI55MLmIygBaqOWM+sBUA8lsR7N9uBEBABOMvMl5oYQA4BkLeF6uD/PagdiCOiHU6kZz6Pc6MDOGc588bOdoDbyp1BljOh5cOA3TPUs5w8ef1QO4h6iYv/S9ENfACk3d3luOaB+gAAAABJRU5ErkJggg==");
            // The first argument is columns and the second is rows, giving four columns 250 wide
            // and three rows 333 high. That makes twelve tiles, with the one-unit strip only along
            // the bottom.
            GenerateAndAddItems(ref layout, 4, 3);
            layoutData = new ViewLayoutData(null, "", layout, group);
            layoutName = String.Format(CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(layoutName, layoutData);
            //4x3 Wide

            layout = new ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout4x4";
            group = new ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new List<ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAPBJREFUOE+lkwkKwjAQRXun3skri1AURUUFta3d3GbMax2JERFJ4ZOk5G9TmiSxT5qONAYJZBHRu+hrZW8431RB61BfBpQX0bzT3vinwNWJ/SWAqrlD9uvhjjPYd/KZwC4jgKsvVjk1zgfIrequ+VKBS9abPa4I0hsygLypgwSQGKYJMLTw6xAb8qoa8DZEX6C5Se/MBfqaM2eIS+c+r4IEECzB8KkGAcjbVnqYAORpGSQwR4vtT9re4b5wmJWiWREkwJEErLnrasOi8/rZ25yzQnWSBwlwRMA6Q7SB4To/aR8bZ8jjo5cg6l+I/Rmj+Q9cAIH3DLovowAAAABJRU5ErkJggg==");
            // 4 by 4 gives sixteen 250 by 250 tiles that cover the area exactly.
            GenerateAndAddItems(ref layout, 4, 4);
            layoutData = new ViewLayoutData(null, "", layout, group);
            layoutName = String.Format(CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(layoutName, layoutData);
            //4x4

            layout = new ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout5x5";
            group = new ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new List<ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAO9JREFUOE+tk+0KgkAQRX0n36lXjiAKA6OCSs0vzGbao66tS/RnEy7rupy5d2YxikKfOF5piCJgEdGX6LzybtX1qqg2qp6jik40a3Uw/m8BtxUSPI2+tYf7tZVlArcVYPZEZ2VfmmqAN+BG9VL/aMGC9O0noADwqfISADFMF6ZA0Y2ug/MUOy1V0WKItgAf616maesc2zpznhr3pPQScD0cfq5qdOfbuZFBgOyBd4WX4Nu0iQzonh1M9H0hus29BLgxA9bMgDYyAzsa0bN13uaqm8xLwBVRwF4VIALENXnoEBtn4PXdSRD0L4T+jMH8G97KeXS6w59FAAAAAElFTkSuQmCC");
            // 5 by 5 gives 25 tiles of 200 by 200, again with no remainder.
            GenerateAndAddItems(ref layout, 5, 5);
            layoutData = new ViewLayoutData(null, "", layout, group);
            layoutName = String.Format(CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(layoutName, layoutData);
            //5x5

            layout = new ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout6x6";
            group = new ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new List<ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAOxJREFUOE+tk/0KgjAUxX0n36lXjkAKA6MCSc0vrHbbz3ljDuqfJRzmBufjnrEkif3SdCMxSCAbY+Rl5LPyr5ieIqC36CaHZjJSjTIb/1fAH4UEjyWJf44zKEezTuCPApk90VnZt1ZNY5eDyLX/MYISmVsFdO7SukM+d0ECSJSpcSGrgD8C5KJ1WJWoAq5xJ1TbxllxVWf2hXXP2y8d6FX5ApfBCIDIOeR9EySAGLZN0xD986ONfmiMZHWQgLh0wFpZokZm5tMytzpntciuChJwRQi4O3ZNa2G45neZY+MMeXvzEkS9hdjHGM1/A0fCeZKdMmgsAAAAAElFTkSuQmCC");
            // 1000 / 6 is 166, so the 36 tiles end at 996, leaving four units uncovered at the
            // right and bottom.
            GenerateAndAddItems(ref layout, 6, 6);
            layoutData = new ViewLayoutData(null, "", layout, group);
            layoutName = String.Format(CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(layoutName, layoutData);
            //6x6

            layout = new ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout7x7";
            group = new ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new List<ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAOZJREFUOE+1k+0KgkAQRX0n36lXjkAKA6MCS80vrGbao07Y4r8l4bKL7p17ZhajKPSJ442GKMIsIvoW/a7sTcNLFbVOzTCpGkSLXsfg/xSgMgTPmWTZIsko72WdwA4buhWrXTXDzjvVa7vSgh1mtb7t3bJvzOfGI7BhYmTP0FDlhubfUlarop8hrl0lZrBvsww7c+lp7RFwPVwnK8UwW/qlE0UY+YZ5X3kEfgGbNMYl3dGhHyrRpPQISINgwpYRG2R0cqJnS05K1V3hEZBIAevZzBhJTR86YpOMeXtfEAT9C6E/Y7D/AxDFeZ3BrG4ZAAAAAElFTkSuQmCC");
            // 1000 / 7 is 142, so the 49 tiles end at 994, leaving six units uncovered.
            GenerateAndAddItems(ref layout, 7, 7);
            layoutData = new ViewLayoutData(null, "", layout, group);
            layoutName = String.Format(CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(layoutName, layoutData);
            //7x7

            layout = new ViewLayout();
            layout.ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout8x8";
            group = new ViewLayoutGroup();
            group.Id = new Guid(LayoutGroup4x3);
            layout.ViewItems = new List<ViewItem>();
            layout.BinaryIcon = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAABAAAAAQCAYAAAAf8/9hAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAgY0hSTQAAeiYAAICEAAD6AAAAgOgAAHUwAADqYAAAOpgAABdwnLpRPAAAAOlJREFUOE+tk2sKwjAQhHun3skri1CUiooKalv7omrWfE1X0qC/YmHYtGF2ZjZNksQ+abqQGCSQjTHyMvKprBXDUwS0Fs3gUA1Gil5G4f828KPg4OE5QZl9lMGlN3MHfhTIvGNdo2jzK+RO5NwGEfwGYW72yE2lAeRj88WBH4GhASVBZA15XzvMhqgO3MRd93LKHR7zzqrn9Y8Z6FFpA5RPnRnBN5Qhr6vAgU5Z1XTSEH3LW9tgUxnJysABdvmhqIU9Ih0WmQ9TblXOSpFVEThAkQZUn4w6qvldRtsoQ17ePAdRdyH2Mkbz3+k6eWMaS3m+AAAAAElFTkSuQmCC");
            // 1000 / 8 is exactly 125, so the 64 tiles cover the full area; this is the last entry
            // added.
            GenerateAndAddItems(ref layout, 8, 8);
            layoutData = new ViewLayoutData(null, "", layout, group);
            layoutName = String.Format(CultureInfo.InvariantCulture, "{0}, VideoOS.RemoteClient.Application", layout.ViewLayoutType);
            Add(layoutName, layoutData);
            //8x8
        }
    }
}
