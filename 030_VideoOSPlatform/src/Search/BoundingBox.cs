using System;
using System.Collections.Generic;
using System.Windows;

namespace VideoOS.Platform.Search
{
    /// <summary>
    /// <c>BoundingBox</c> is used when the <see cref="SearchDefinition"/> returns 
    /// <see cref="SearchResultTypes.ListVideoBoundingBoxSearchResult"/> or 
    /// <see cref="SearchResultTypes.TileVideoBoundingBoxSearchResult"/>
    /// </summary>
    public class BoundingBox
    {
        /// <summary>
        /// <c>Rectangle</c> describes the outer bounds of the bounding box in the coordinate space of the
        /// <see cref="Item"/> returned in <see cref="SearchResultData.SearchResult"/>. For example when the
        /// <see cref="SearchResultData"/> is of type <see cref="SearchResultTypes.TileVideoBoundingBoxSearchResult"/>
        /// the <see cref="Item"/> is of type <see cref="Kind.Video"/> and the size of the <c>Rectangle</c> must 
        /// have been scaled from <see cref="ImageInfo.OriginalImageSize"/> into the coordinate space used by the
        /// video <see cref="Video.ImageSize"/>, see example below:<br/>
        /// Given the following information:<br/>
        /// <code lang="C#"><![CDATA[
        /// Rect boundingBoxData = new Rect(325, 79, 334, 353);
        /// Size originalImageSize = new Size(753, 800);
        /// Size videoImageSize = new Size(1920, 1080);
        /// ]]></code>
        /// Then the resulting <c>Rectangle</c> must be transformed from the coordinate space of <see cref="ImageInfo.OriginalImageSize"/>
        /// to the coordinate space of the <see cref="Video.ImageSize"/> using following code:
        /// <code lang="C#"><![CDATA[
        /// Point topLeft = new Point(
        ///     boundingBoxData.TopLeft.X * (videoImageSize.Width / originalImageSize.Width),
        ///     boundingBoxData.TopLeft.Y * (videoImageSize.Height / originalImageSize.Height)
        /// );
        /// 
        /// Point bottomRight = new Point(
        ///     boundingBoxData.BottomRight.X * (videoImageSize.Width / originalImageSize.Width),
        ///     boundingBoxData.BottomRight.Y * (videoImageSize.Height / originalImageSize.Height)
        /// );
        /// 
        /// Rect transformedBoundingBoxData = new Rect(topLeft, bottomRight);
        /// ]]></code>
        /// This will give a scaled <c>Rectangle</c> of approximately:
        /// <code lang="C#"><![CDATA[
        /// Rect rectangle = new Rect(new Point(829, 107), new Point(1680, 583));
        /// ]]></code>
        /// <list type="table">
        ///   <listheader>
        ///     <term>X</term>
        ///     <description>Y</description>
        ///   </listheader>
        ///   <item>
        ///     <term>829</term>
        ///     <description>107</description>
        ///   </item>
        ///   <item>
        ///     <term>1680</term>
        ///     <description>583</description>
        ///   </item>
        /// </list>
        /// <br/>
        /// When the <see cref="SearchResult"/> is of type <see cref="Kind.Image"/> the size of the <c>Rectangle</c> 
        /// already contains the correct values, example given <see cref="Item"/>: thumbnail image 
        /// 753x800px with <c>Rectangle</c>:
        /// <code lang="C#"><![CDATA[ 
        /// Rect rectangle = new Rect(new Point(325, 79), new Point(659, 432));
        /// ]]></code>
        /// </summary>
        public Rect Rectangle { get; set; }

        /// <summary>
        /// <c>Properties</c> provide a way to give more detailed information about the bounding box.<br/>
        /// Every <see cref="System.Collections.Generic.KeyValuePair{TKey,TValue}"/> contains the 
        /// <see cref="System.Collections.Generic.KeyValuePair{TKey,TValue}.Key"/> of type <see cref="string"/> 
        /// as a Label and optionally a value of type <see cref="string"/> in
        /// <see cref="System.Collections.Generic.KeyValuePair{TKey,TValue}.Value"/>.
        /// </summary>
        public IEnumerable<KeyValuePair<string, string>> Properties { get; set; }

        /// <summary>
        /// <c>Item</c> is the parent for the <c>BoundingBox</c>, usually this is the 
        /// same as the ImageItem given as parameter in
        /// VideoOS.Platform.BackgroundPluginAddOn.Search(Item, DateTime)
        /// For more information see <see cref="Item"/>.
        /// </summary>
        public Item Item { get; set; }
    }
}
