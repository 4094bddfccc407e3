using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Xml;
using VideoOS.Platform.Data;

namespace VideoOS.Platform.Search.Results
{
    /// <summary>
    /// A search result containing metadata and related properties associated with a given search result.
    /// </summary>
    public sealed class MetadataSearchResultData : SearchResultData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MetadataSearchResultData"/> class.
        /// </summary>
        /// <param name="id">The result identifier.</param>
        /// <exception cref="System.ArgumentException">Thrown if <paramref name="id" /> is an empty <see cref="Guid" />.</exception>
        public MetadataSearchResultData(Guid id)
            : base(id)
        {
        }

        /// <summary>
        /// Gets or sets the MetadataSource object id.
        /// </summary>
        public string ObjectId { get; set; }

        /// <summary>
        /// Gets or sets the metadata related item.
        /// </summary>
        public Item MetadataItem { get; set; }

        /// <summary>
        /// Gets the result properties.
        /// </summary>
        /// <param name="cancellationToken">A <see cref="CancellationToken" /> used to cancel the search action.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override Task<ICollection<ResultProperty>> GetPropertiesAsync(CancellationToken cancellationToken)
        {
            // A fetch or parse failure gives an empty or partial list, not an exception.
            // Cancellation is the only exception that escapes.
            return Task.Run(() =>
            {
                ICollection<ResultProperty> result = new Collection<ResultProperty>();
                try
                {
                    var metadataXmlDocument = GetMetadataXmlDocument(cancellationToken);
                    cancellationToken.ThrowIfCancellationRequested();

                    // local-name() matches the elements whatever their namespace. The ObjectId
                    // value is quoted by ToXPathLiteral so it cannot break the expression.
                    var nodes = metadataXmlDocument.SelectNodes("/*[local-name() = 'MetadataStream']/*[local-name() = 'VideoAnalytics']/*[local-name() = 'Frame']/*[local-name() = 'Object'][@ObjectId=" + ToXPathLiteral(ObjectId) + "]/*[local-name() = 'Extension']/Properties/Property");
                    if (nodes != null)
                    {
                        foreach (XmlNode node in nodes)
                        {
                            try
                            {
                                // A Property without a name attribute throws here, and only that
                                // node is skipped.
                                result.Add(new ResultProperty(node.Attributes["name"].Value, node.InnerText));
                            }
                            catch (Exception)
                            {
                            }
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    }
                }
                catch (Exception)
                {
                }
                // This also rethrows a cancellation that the catch above swallowed, so a canceled
                // search never returns a result.
                cancellationToken.ThrowIfCancellationRequested();
                return result;
            }, cancellationToken);
        }

        /// <summary>
        /// Gets the result bounding shapes.
        /// </summary>
        /// <param name="cancellationToken">A <see cref="CancellationToken" /> used to cancel the search action.</param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        protected override Task<ICollection<BoundingShape>> GetBoundingShapesAsync(CancellationToken cancellationToken)
        {
            return Task.Run(() =>
            {
                ICollection<BoundingShape> result = new Collection<BoundingShape>();
                try
                {
                    var metadataXmlDocument = GetMetadataXmlDocument(cancellationToken);
                    cancellationToken.ThrowIfCancellationRequested();
                    var nodes = metadataXmlDocument.SelectNodes("/*[local-name() = 'MetadataStream']/*[local-name() = 'VideoAnalytics']/*[local-name() = 'Frame']/*[local-name() = 'Object'][@ObjectId=" + ToXPathLiteral(ObjectId) + "]/*[local-name() = 'Appearance']/*[local-name() = 'Shape']/*[local-name() = 'BoundingBox']");
                    if (nodes != null)
                    {
                        foreach (XmlNode node in nodes)
                        {
                            try
                            {
                                // The coordinates are normalized from -1 to 1 around the image
                                // center, with y pointing up. The invariant culture makes "0.5"
                                // parse the same on every locale.
                                double metadataLeft = double.Parse(node.Attributes["left"].Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                                // x-posotion of left bound relative to image center
                                double metadataTop = double.Parse(node.Attributes["top"].Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                                // y-posotion of top bound relative to image center
                                double metadataRight = double.Parse(node.Attributes["right"].Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                                // x-posotion of right bound relative to image center
                                double metadataBottom = double.Parse(node.Attributes["bottom"].Value, NumberStyles.Any, CultureInfo.InvariantCulture);
                                // y-posotion of bottom bound relative to image center

                                // x-position of left bound relative to left edge bound to 0..1
                                double viewLeft = metadataLeft / 2 + .5;
                                // y-position of top bound relative to top edge bound to 0..1 (switching sign)
                                double viewTop = -metadataTop / 2 + .5;
                                // x-position of right bound relative to left edge bound to 0..1
                                double viewRight = metadataRight / 2 + .5;
                                // y-position of bottom bound relative to top edge bound to 0..1 (switching sign)
                                double viewBottom = -metadataBottom / 2 + .5;

                                // Clamped to 0..1, so boxes that extend past the frame are cut at
                                // the edge. Width or height may still come out negative if the
                                // bounds are inverted.
                                viewLeft = Math.Max(0, Math.Min(1, viewLeft));
                                viewTop = Math.Max(0, Math.Min(1, viewTop));
                                viewRight = Math.Max(0, Math.Min(1, viewRight));
                                viewBottom = Math.Max(0, Math.Min(1, viewBottom));

                                result.Add(new RectangleBoundingShape
                                {
                                    X = viewLeft,
                                    Y = viewTop,
                                    Width = viewRight - viewLeft,
                                    Height = viewBottom - viewTop
                                });
                            }
                            catch (Exception)
                            {
                            }
                            cancellationToken.ThrowIfCancellationRequested();
                        }
                    }
                }
                catch (Exception)
                {
                }
                cancellationToken.ThrowIfCancellationRequested();
                return result;
            }, cancellationToken);
        }

        /// <summary>
        /// Builds an XPath string literal for any input. Without this, an ObjectId containing a
        /// quote would break the query.
        /// </summary>
        private static string ToXPathLiteral(string value)
        {
            if (value == null)
            {
                return "\"\"";
            }
            if (!value.Contains("\""))
            {
                return "\"" + value + "\"";
            }
            if (!value.Contains("'"))
            {
                return "'" + value + "'";
            }
            // When both quote kinds are present, the value is split at each double quote and
            // rejoined with concat. For example, a"b'c becomes concat("a", '"', "b'c").
            return "concat(\"" + value.Replace("\"", "\", '\"', \"") + "\")";
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        private XmlDocument GetMetadataXmlDocument(CancellationToken cancellationToken)
        {
            // Returns null on any failure. The callers' catch blocks then turn the null
            // dereference into an empty result.
            XmlDocument result = null;
            MetadataPlaybackSource metadataPlaybackSource = null;
            try
            {
                metadataPlaybackSource = new MetadataPlaybackSource(MetadataItem);
                metadataPlaybackSource.Init();
                cancellationToken.ThrowIfCancellationRequested();
                // Reads the metadata frame at or before the trigger time, which is the frame that
                // describes the result.
                var metadataPlaybackData = metadataPlaybackSource.GetAtOrBefore(TriggerTime);
                cancellationToken.ThrowIfCancellationRequested();
                result = new XmlDocument();
                result.LoadXml(metadataPlaybackData.Content.GetMetadataString());
                cancellationToken.ThrowIfCancellationRequested();
            }
            catch (Exception)
            {
            }
            finally
            {
                if (metadataPlaybackSource != null)
                {
                    try
                    {
                        metadataPlaybackSource.Close();
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            cancellationToken.ThrowIfCancellationRequested();
            return result;
        }
    }
}
