/*
 * Turns analytics metadata into normalized rectangles for one moment of a search result. Each
 * metadata object whose time span covers that moment gets its metadata XML fetched through the
 * shared MetadataQueue, with a worker thread blocking until the queue's callback answers. The
 * Shape elements of the object's ids are then selected, and each BoundingBox becomes a rectangle
 * in 0–1 coordinates with optional line and fill colors. All of this runs inside one task, and the
 * cancellation token is checked between fetches and between parsed shapes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Xml.Linq;
using System.Xml.XPath;
using VideoOS.Platform.Data;
using VideoOS.Platform.Search.Results;

namespace VideoOS.RemoteClient.Plugin.CentralizedSearch.Utils
{
    internal static class MetadataUtil
    {
        /// <summary>
        /// The task is started with Task.Factory.StartNew and the token, so cancellation ends it as
        /// canceled instead of returning a partial list.
        /// </summary>
        internal static Task<List<BoundingShape>> GetBoundingShapesForMetadataObjectsAsync(DateTime time, ICollection<VideoOS.Platform.Search.SearchResultDataMetadataObjects> metadataObjects, CancellationToken cancellationToken)
        {
            return Task.Factory.StartNew(() =>
            {
                var boundingShapes = new List<BoundingShape>();
                foreach (var metadataObject in metadataObjects)
                {
                    // Both ends of the From..To range are inclusive; objects outside it are
                    // skipped before any metadata request is made.
                    if (metadataObject.From > time || metadataObject.To < time)
                        continue;

                    cancellationToken.ThrowIfCancellationRequested();
                    var metadataXmlDocument = GetMetadataXmlDocument(metadataObject.MetadataItem, time, cancellationToken);
                    cancellationToken.ThrowIfCancellationRequested();
                    // A null navigator means the queue returned no metadata XML for the item, so
                    // that object adds no shapes.
                    if (metadataXmlDocument != null)
                    {
                        boundingShapes.AddRange(ExtractBoundingShapes(metadataObject, metadataXmlDocument, cancellationToken));
                    }
                }
                return boundingShapes;
            }, cancellationToken);
        }

        private static IEnumerable<BoundingShape> ExtractBoundingShapes(VideoOS.Platform.Search.SearchResultDataMetadataObjects metadataObject, XPathNavigator xml, CancellationToken cancellationToken)
        {
            var boundingShapes = new List<BoundingShape>();
            // Builds an XPath predicate matching any of the object's ids; for ids 3 and 7 it reads
            // @ObjectId='3' or @ObjectId='7', formatted independently of the current culture.
            string xpathStatementLookupObjectIds = string.Join(" or ", metadataObject.ObjectIds.Select(i => FormattableString.Invariant($"@ObjectId='{i}'")));
            // The local-name() tests match
            // MetadataStream/VideoAnalytics/Frame/Object/Appearance/Shape whatever namespace the
            // stream uses.
            XPathNodeIterator shapes = xml.Select("/*[local-name() = 'MetadataStream']/*[local-name() = 'VideoAnalytics']/*[local-name() = 'Frame']/*[local-name() = 'Object'][" + xpathStatementLookupObjectIds + "]/*[local-name() = 'Appearance']/*[local-name() = 'Shape']");
            while (shapes.MoveNext())
            {
                var shape = shapes.Current;
                // The shape node is reparsed as a standalone XElement so that LINQ to XML XPath
                // queries can be run on it.
                var xs = XElement.Parse(shape.OuterXml);
                var bb = xs.XPathSelectElement("/*[local-name() = 'BoundingBox']");
                
                if (bb != null && bb.HasAttributes)
                {
                    
                    // All four attributes must be present and numeric, or double.Parse throws and
                    // the whole task fails; InvariantCulture makes the dot the decimal separator.
                    double xLeft = double.Parse(bb.Attributes().FirstOrDefault(a => a.Name == "left")?.Value ?? string.Empty, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture);
                    double yTop = double.Parse(bb.Attributes().FirstOrDefault(a => a.Name == "top")?.Value ?? string.Empty, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture);
                    double xRight = double.Parse(bb.Attributes().FirstOrDefault(a => a.Name == "right")?.Value ?? string.Empty, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture);
                    double yBottom = double.Parse(bb.Attributes().FirstOrDefault(a => a.Name == "bottom")?.Value ?? string.Empty, System.Globalization.NumberStyles.Any, CultureInfo.InvariantCulture);
                    //Convert to normalized coordinates 0 - 1
                    double left = xLeft / 2 + 0.5;
                    //Invert yTop and yBottom for coordinates system transformation from +y-axis up to +y-axis down
                    double top = -yTop / 2 + 0.5;
                    // Example: left −0.5 becomes 0.25 and right 0.5 becomes 0.75; top 0.5 becomes
                    // 0.25 and bottom −0.5 becomes 0.75, so a centred box covers the middle half
                    // on both axes.
                    double right = xRight / 2 + 0.5;
                    double bottom = -yBottom / 2 + 0.5;
                    //Clamp to 0 - 1
                    left = Math.Max(0, Math.Min(1, left));
                    // A right edge of 1.4 maps to 1.2 and is cut to 1, so boxes reaching past the
                    // frame end at its edge.
                    top = Math.Max(0, Math.Min(1, top));
                    right = Math.Max(0, Math.Min(1, right));
                    bottom = Math.Max(0, Math.Min(1, bottom));

                    // Determine line color and fill color if they exist
                    var line = xs.XPathSelectElement("/*[local-name() = 'Extension']/BoundingBoxAppearance/Line");
                    // The inner names BoundingBoxAppearance, Line and Fill have no local-name()
                    // test, so they match only elements without a namespace.
                    var fill = xs.XPathSelectElement("/*[local-name() = 'Extension']/BoundingBoxAppearance/Fill");

                    string lineColorString = line != null ? line.Attributes().FirstOrDefault(a => a.Name == "color")?.Value : null;
                    string fillColorString = fill != null ? fill.Attributes().FirstOrDefault(a => a.Name == "color")?.Value : null;

                    // The color text must be in a form WPF's ColorConverter accepts, such as a
                    // named color or #AARRGGBB, or the conversion throws; a null color later falls
                    // back to the default brushes.
                    Color? lineColor = lineColorString != null ? (Color?)ColorConverter.ConvertFromString(lineColorString) : null;
                    Color? fillColor = fillColorString != null ? (Color?)ColorConverter.ConvertFromString(fillColorString) : null;

                    // Width and height come from the clamped edges; when they are zero or negative
                    // the rectangle is dropped later, when the geometry is built.
                    boundingShapes.Add(new RectangleBoundingShape
                    {
                        X = left,
                        Y = top,
                        Width = right - left,
                        Height = bottom - top,
                        LineColor = lineColor,
                        FillColor = fillColor
                    });
                }

                cancellationToken.ThrowIfCancellationRequested();
            }

            return boundingShapes;

        }

        /// <summary>
        /// Turns the queue's callback into a blocking call: the thread waits on the event until the
        /// callback stores the navigator and sets it. Wait with the token throws
        /// OperationCanceledException on cancellation instead of returning.
        /// </summary>
        private static XPathNavigator GetMetadataXmlDocument(VideoOS.Platform.Item metadataItem, DateTime time, CancellationToken cancellationToken)
        {
            XPathNavigator metadataXmlDocument = null;
            using (var sync = new ManualResetEventSlim())
            {
                MetadataQueue.Instance.Enqueue(metadataItem, time, MetadataQueue.MetadataGetStrategy.GotoClosest, (request, queueResult) =>
                {
                    // The result is stored before Set, so the waiting thread sees it once Wait
                    // returns.
                    metadataXmlDocument = queueResult.MetadataXmlDocument?.CreateNavigator();
                    sync.Set();
                });
                sync.Wait(cancellationToken);
            }
            return metadataXmlDocument;
        }
    }
}
