/*
 * Holds the list of smart search region selections and turns it into XML and back. Each selection
 * added to the list gets its Changed event hooked to the filter's own changed event, and the hook
 * is removed when the selection is removed. Serialize writes one RegionSelection element per
 * selection, holding the item's FQID, the mask size, the mask string and the threshold.
 * Deserialize reads that same layout and uses a resolver to turn each element back into an Item.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Xml;
using VideoOS.Platform;
using VideoOS.Platform.Search.FilterValues;

namespace VideoOS.SearchAgents.Shared
{
    /// <summary>
    /// This class Represents search on regions of recordings and/or Smart Search events on those regions.
    /// </summary>
    public sealed class SmartSearchFilterValue : FilterValueBase
    {
        /// <summary>
        /// Gets the selected regions.
        /// </summary>
        /// <value>
        /// The regions.
        /// </value>
        public ICollection<SmartSearchRegionSelection> Selections { get; }

        /// <summary>
        /// Initializes a new instance of the <see cref="SmartSearchFilterValue"/> class.
        /// </summary>
        public SmartSearchFilterValue()
        {
            // An ObservableCollection is used so the handler below sees every add and remove.
            // Callers only see it as an ICollection.
            var selections = new ObservableCollection<SmartSearchRegionSelection>();
            selections.CollectionChanged += SelectionsOnCollectionChanged;
            Selections = selections;
        }

        private void SelectionsOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only Add and Remove actions are handled. Adding or removing a selection does not
            // raise the filter's changed event by itself; it only sets up or removes the link to
            // that selection's Changed event.
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                foreach (SmartSearchRegionSelection selection in e.NewItems)
                {
                    selection.Changed += RegionSelectionOnChanged;
                }
            }
            if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                foreach (SmartSearchRegionSelection selection in e.OldItems)
                {
                    selection.Changed -= RegionSelectionOnChanged;
                }
            }
        }

        /// <summary>
        /// Only Mask and Threshold edits get here. SmartSearchRegionSelection raises Changed only
        /// from those two setters, and only when the new value differs from the old one.
        /// </summary>
        private void RegionSelectionOnChanged(object sender, EventArgs e)
        {
            FireChangedEvent();
        }

        /// <summary>
        /// Should return a formatted display value when no translator is availble to produce a value.
        /// </summary>
        /// <returns>A formatted display value.</returns>
        public override string FallbackDisplayValue()
        {
            // Gives just the number of selections, so three regions display as "3".
            return string.Format(CultureInfo.CurrentCulture, "{0}", Selections.Count);
        }

        /// <summary>
        /// Serializes the query filter to a string.
        /// </summary>
        /// <returns>
        /// A string representation of the query filter.
        /// </returns>
        public override string Serialize()
        {
            var settings = new XmlWriterSettings()
            {
                Indent = true,
                OmitXmlDeclaration = true
            };

            // The invariant culture keeps the numbers the same in any locale, which matches how
            // Deserialize parses them.
            using (StringWriter textWriter = new StringWriter(CultureInfo.InvariantCulture))
            using (XmlWriter writer = XmlWriter.Create(textWriter, settings))
            {
                writer.WriteStartElement("RegionSelectionFilterValue");

                writer.WriteStartElement("RegionSelections");
                foreach (SmartSearchRegionSelection selection in Selections)
                {
                    // A selection with no Item or no FQID is skipped, so it will not come back
                    // after a serialize and deserialize round trip.
                    if (selection.Item?.FQID == null)
                        continue;

                    writer.WriteStartElement("RegionSelection");

                    // The default resolver in Deserialize looks for an FQID child element inside
                    // each RegionSelection.
                    selection.Item.FQID.Serialize(writer);

                    writer.WriteStartElement("Size");
                    writer.WriteAttributeString("Width", selection.Size.Width.ToString(CultureInfo.InvariantCulture));
                    writer.WriteAttributeString("Height", selection.Size.Height.ToString(CultureInfo.InvariantCulture));
                    writer.WriteEndElement();

                    writer.WriteElementString("Mask", selection.Mask);
                    writer.WriteElementString("Threshold", selection.Threshold.ToString(CultureInfo.InvariantCulture));

                    writer.WriteEndElement();
                }
                writer.WriteEndElement();

                writer.WriteEndElement();
                // Flushing writes any buffered XML into textWriter before its text is read.
                writer.Flush();

                return textWriter.ToString();
            }
        }

        /// <summary>
        /// New selections are added to the existing Selections and nothing is cleared first. On the
        /// first failure it returns false, but any selections added before that point stay in the
        /// list. LoadXml is outside the try block, so malformed XML throws instead of returning
        /// false.
        /// </summary>
        internal bool Deserialize(string data, Func<XmlElement, Item> resolver)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(data);

            foreach (XmlElement selectionElement in doc.SelectNodes("RegionSelectionFilterValue/RegionSelections/RegionSelection"))
            {
                try
                {
                    SmartSearchRegionSelection selection = new SmartSearchRegionSelection();
                    selection.Item = resolver(selectionElement);
                    // If any one item cannot be resolved, the whole call fails with false.
                    if (selection.Item == null)
                        return false;

                    // If the Threshold, Mask or Size element is missing, a null reference
                    // exception is thrown, the catch below handles it, and the call returns false.
                    selection.Threshold = int.Parse(selectionElement["Threshold"].InnerText, CultureInfo.InvariantCulture);
                    selection.Mask = selectionElement["Mask"].InnerText;

                    var size = selectionElement["Size"];
                    var sizeAttributes = size.Attributes;

                    var width = int.Parse(sizeAttributes["Width"].Value, CultureInfo.InvariantCulture);
                    var height = int.Parse(sizeAttributes["Height"].Value, CultureInfo.InvariantCulture);

                    selection.Size = new Size(width, height);

                    Selections.Add(selection);
                }
                catch
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Deserializes the specified data string.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <returns>True if deserialization succeeded, false if not.</returns>
        public override bool Deserialize(string data)
        {
            // The default resolver builds an FQID from the FQID element's XML and looks it up in
            // the platform configuration.
            return Deserialize(data, e => VideoOS.Platform.Configuration.Instance.GetItem(new FQID(e["FQID"].OuterXml)));
        }
    }
}
