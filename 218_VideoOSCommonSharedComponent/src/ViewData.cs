/*
 * Wraps a Data View and keeps its list of view items in step with its layout's list of slots. A
 * view comes from one of three sources. Partial XML gives the properties only, and the view is
 * then padded with empty items to fill every slot. CreateFromXML or CreateFromXMLPresets read full
 * XML that includes the items, and GroupData wraps an existing View. ViewItemsInfo pairs each item
 * with its slot's size and position by index. SetViewItemData replaces an item in place,
 * ResizeView switches to a larger square layout and pads again, and PartialXML and GetFullXML
 * serialize the view.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.IO;
using System.Collections.ObjectModel;
using VideoOS.Common.SharedComponent.Data;
using VideoOS.Common.SharedComponent.Data.ViewLayout;

namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// Represents a View and its ViewItems
    /// </summary>
    public class ViewData : ItemDataBase
    {
        /// <summary>
        /// Gets a readonly collection of ViewItems as a type of ViewItemInfo
        /// </summary>
        public ReadOnlyCollection<ViewItemInfo> ViewItemsInfo
        {
            get
            {
                // A new list is built on every get.
                List<ViewItemInfo> viewItemsInfo = new List<ViewItemInfo>();
                ViewItemInfo viewItemInfo;
                View view = this._propertyBase as View;
                foreach (ViewItem2 item in view.ViewItems)
                {
                    viewItemInfo = new ViewItemInfo();
                    viewItemInfo.SetViewItemData(new ViewItemData(item));
                    viewItemsInfo.Add(viewItemInfo);
                }

                // Items and slots are matched by index, and the loop stops at the shorter list.
                // With 4 slots and 3 items, items 0 to 2 get slots 0 to 2. With 3 slots and 4
                // items, the fourth item gets no SizeAndLocation.
                for (int i = 0; i < view.ViewLayout.ViewItems.Count && i < viewItemsInfo.Count; i++)
                {
                    viewItemsInfo[i].SetSizeAndLocation(
                        new SizeAndLocation(view.ViewLayout.ViewItems[i].Size, view.ViewLayout.ViewItems[i].Position, i));
                }
                return new ReadOnlyCollection<ViewItemInfo>(viewItemsInfo);
            }
        }

        #region XmlPresets methods

        /// <summary>
        /// Sets and gets the partial xml definition for the item
        /// </summary>
        public override string PartialXML
        {
            get
            {
                //Serializing the property fields
                MemoryStream ms = new MemoryStream();
                XmlWriterSettings settings = new XmlWriterSettings();
                // Uses the same writer settings as GroupData.PartialXML. Calling WriteXmlFragment
                // here instead of the View's WriteXml is the only difference from GetFullXML.
                settings.Encoding = new UTF8Encoding(false);
                settings.OmitXmlDeclaration = true;

                XmlWriter writer;
                writer = XmlWriter.Create(ms, settings);

                _propertyBase.WriteXmlFragment(writer);
                writer.Flush();
                writer.Close();

                string partialXml = Encoding.UTF8.GetString(ms.ToArray());
                ms.Close();
                ms.Dispose();
                return partialXml;
            }
            set
            {
                // Overwrites properties on the existing View in place and never adds or pads view
                // items. Only the constructor pads, after this setter runs.
                XmlReader xmlReader = XmlReader.Create(new StringReader(value));
                _propertyBase.ReadXml(xmlReader);
            }
        }
        #endregion

        #region Constructors

        private ViewData(string partialXML)
        {
            // Rejected before any View exists, so the caller gets a SharedComponentException
            // instead of an XML reader error.
            if (string.IsNullOrEmpty(partialXML))
                throw new SharedComponentException("ViewData cannot be created without partialXml");
            _propertyBase = new View();

            // Applied before AddViewItems, so the padding is measured against the view as read
            // from the XML.
            this.PartialXML = partialXML;

            AddViewItems();
        }

        internal ViewData(bool addItems)
        {
            _propertyBase = new View();
            (_propertyBase as View).ViewLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout1x1, VideoOS.RemoteClient.Application";
            // With addItems true, the fixed 1x1 layout is padded with empty items. With false, the
            // View has a layout type but no items.
            if (addItems)
            {
                AddViewItems();
            }
        }

        /// <summary>
        /// A bare View with no layout type and no items. The CreateFromXML factories fill it by
        /// reading full XML.
        /// </summary>
        internal ViewData()
        {
            _propertyBase = new View();
        }

        /// <summary>
        /// Wraps an existing View as it is, with no padding or validation. GroupData uses it when
        /// mirroring a Data.Group.
        /// </summary>
        internal ViewData(View view)
        {
            _propertyBase = view;
        }
        #endregion Constructors

        #region Public methods

        /// <summary>
        /// Instantiates a ViewData based on a partialXML that contains all properties of a View but not ViewItems.
        /// </summary>
        /// <param name="partialXML"></param>
        /// <returns>The CreateFromXMLDefinition<see cref="ViewData"/></returns>
        public static ViewData CreateFromXMLDefinition(string partialXML)
        {
            return new ViewData(partialXML);
        }

        /// <summary>
        /// Instantiates a new ViewData from a full xml definition of a view.
        /// </summary>
        /// <param name="fullXML"></param>
        /// <returns>The CreateFromXMLPresets<see cref="ViewData"/></returns>
        public static ViewData CreateFromXMLPresets(string fullXML)
        {
            try
            {
                // Null or empty input throws inside the try, so it reaches the caller as the inner
                // exception of a 'ViewData creation error'. Every reader or parse failure is
                // wrapped the same way.
                if (!string.IsNullOrEmpty(fullXML))
                {
                    // Unlike CreateFromXMLDefinition, no empty items are added, so the item count
                    // is whatever the XML holds.
                    XmlReader reader = XmlReader.Create(new StringReader(fullXML));
                    ViewData viewData = new ViewData();
                    viewData.ReadXml(reader);
                    return viewData;
                }

                throw new SharedComponentException("The fulleXML cannot be null or empty");
            }
            catch (Exception e)
            {
                throw new SharedComponentException("ViewData creation error", e);
            }
        }

        /// <summary>
        /// Instantiates a new ViewData from a fullXML that contains the complete set of metadata for a view including
        /// propeties and ViewItems.
        /// </summary>
        /// <param name="fullXML"></param>
        /// <returns></returns>
        public static ViewData CreateFromXML(string fullXML)
        {
             try
            {
                // Behaves exactly like CreateFromXMLPresets: the same reader, the same bare
                // constructor and the same wrapping of failures.
                if(!string.IsNullOrEmpty(fullXML))
                {
                    XmlReader reader = XmlReader.Create(new StringReader(fullXML));
                    ViewData viewData = new ViewData();
                    viewData.ReadXml(reader);
                    return viewData;
                }
                throw new SharedComponentException("The fulleXML cannot be null or empty");
            }
            catch (Exception e)
            {
                throw new SharedComponentException("ViewData creation error", e);
            }
        }

        /// <summary>
        /// Sets the ViewItemData at the position index in ViewItems collection by passing a parital xml
        /// string
        /// </summary>
        /// <param name="index"></param>
        /// <param name="partialXML"></param>
        /// <returns>The SetViewItemData<see cref="ViewItemData"/></returns>
        public ViewItemData SetViewItemData(int index, string partialXML)
        {
            // Valid indexes run from 0 to ViewItems.Count minus 1. Replacing an item never changes
            // the count, so a view padded to its slot count stays padded.
            if (index < 0)
                throw new ArgumentException("The index cannot be less than the size of the ViewItems");

            if (index >= (_propertyBase as View).ViewItems.Count)
                throw new ArgumentException("The index cannot be greather than the size of ViewItems");
            // Parsing happens after the bounds checks, so an out-of-range index fails before any
            // XML is read.
            ViewItemData viewItem = ViewItemData.CreateFromXMLDefinition(partialXML);
            (_propertyBase as View).ViewItems[index] = (viewItem.Item as ViewItem2);
            return viewItem;
        }

        /// <summary>
        /// Returns the full set of properties and ViewItems as xml
        /// </summary>
        /// <returns></returns>
        public string GetFullXML()
        {
            //Serializing the property fields
            MemoryStream ms = new MemoryStream();
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            settings.OmitXmlDeclaration = true;

            XmlWriter writer;
            writer = XmlWriter.Create(ms, settings);
            // If _propertyBase is not a View, nothing is written and the result is an empty
            // string.
            if (_propertyBase is View)
                (_propertyBase as View).WriteXml(writer);
            writer.Flush();
            writer.Close();

            string partialXml = Encoding.UTF8.GetString(ms.ToArray());
            ms.Close();
            ms.Dispose();
            return partialXml;
        }

        /// <summary>
        /// Returns a boolean if the viewdata has the same layout type as itself
        /// </summary>
        /// <param name="viewData"></param>
        /// <returns></returns>
        public bool HasSameLayout(ViewData viewData)
        {
            // Compares the layouts only, not the items. A null viewData throws a
            // NullReferenceException.
            ViewLayout viewLayout = (viewData._propertyBase as View).ViewLayout;
            return (_propertyBase as View).ViewLayout.IsSameLayout(viewLayout);
        }

        /// <summary>
        /// This is used to resize a ViewData. This maintains the viewlayout to a larger size, but does not
        /// override the existing ViewItems. They are only added if the ViewData is resized to a bigger size of N-squared.
        /// </summary>
        /// <param name="newNumberOfItemsSquared">This value will resize the max axis of viewitems to a new NxN squared matrix. A value of
        /// 2 would be resize to 2x2.</param>
        public void ResizeView(int newNumberOfItemsSquared)
        {
            // Accepted sizes are 2 through 5 per side, which gives 4 to 25 slots.
            if (newNumberOfItemsSquared < 2)
            {
                throw new SharedComponentException("Resize to less than 2x2 is not supported");
            }
            else if (newNumberOfItemsSquared > 5)
            {
                throw new SharedComponentException("Resize to greater than 5x5 is not supported");
            }
            int numOfItems = (_propertyBase as View).ViewLayout.ViewItems.Count;
            // Shrinking is refused. A view with 9 layout slots cannot go to 2, because 2 x 2 = 4
            // is less than 9, while going to 4 gives 16 slots and is allowed.
            if ((newNumberOfItemsSquared * newNumberOfItemsSquared) < numOfItems)
            {
                throw new SharedComponentException("Resize to smaller views is not supported");
            }
            // The new layout type name repeats N on both sides, so 4 becomes ViewLayout4x4 in the
            // type string assigned next.
            KnownViewLayouts knownViewLayout = new KnownViewLayouts();

            (_propertyBase as View).ViewLayoutType = string.Format(CultureInfo.InvariantCulture, @"VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayout{0}x{0}, VideoOS.RemoteClient.Application", newNumberOfItemsSquared);

            // Appends empty items for the difference between the layout's slot count and the
            // current item count. Existing items keep their places.
            AddViewItems();

        }
        #endregion

        #region Private methods

        /// <summary>
        /// Reads full XML, items included, into the View. Only the factories call it, on a bare
        /// ViewData.
        /// </summary>
        private void ReadXml(XmlReader reader)
        {
            (_propertyBase as View).ReadXml(reader);
        }

        /// <summary>
        /// Pads the view items up to the layout's slot count. Existing items keep their positions,
        /// and new items go at the end.
        /// </summary>
        private void AddViewItems()
        {
            View view = this._propertyBase as View;
            if (view != null)
            {
                int numberOfViewItems = (_propertyBase as View).ViewItems.Count;
                // More items than slots throws instead of removing any.
                if (view.ViewLayout.ViewItems.Count < numberOfViewItems)
                {
                    throw new SharedComponentException("There are more viewitems in the view than in the viewlayout");
                }
                // The bound is re-evaluated on each pass but stays fixed, because new items go to
                // view.ViewItems and not to the layout. With 9 slots and 4 items, the loop runs 5
                // times.
                for (int i = 0; i < view.ViewLayout.ViewItems.Count - numberOfViewItems; i++)
                {
                    using (MemoryStream ms = new MemoryStream())
                    {
                        XmlWriterSettings settings = new XmlWriterSettings();
                        settings.Encoding = Encoding.UTF8;
                        settings.OmitXmlDeclaration = true;
                        using (XmlWriter writer = XmlWriter.Create(ms, settings))
                        {
                            writer.WriteStartElement("viewitem");
                            // A fresh Guid gives each empty item its own id.
                            writer.WriteAttributeString("id", Guid.NewGuid().ToString());
                            writer.WriteAttributeString("displayname", "Empty ViewItem");
                            writer.WriteAttributeString("shortcut", "");
                            writer.WriteAttributeString("type", @"VideoOS.RemoteClient.Application.Data.Configuration.EmptyViewItem, VideoOS.RemoteClient.Application");
                            writer.WriteStartElement("properties");
                            writer.WriteEndElement();
                            writer.WriteEndElement();
                            writer.Flush();
                            // Flush pushes the buffered element into ms before rewinding. Without
                            // it, the reader could find the stream empty.
                            ms.Seek(0, SeekOrigin.Begin);
                            // StreamReader decodes the UTF-8 text and consumes the byte-order mark
                            // that Encoding.UTF8 makes the writer emit. The parsed item's
                            // ViewItem2 is then appended to the View.
                            ViewItemData item = ViewItemData.CreateFromXMLDefinition(new StreamReader(ms, Encoding.UTF8).ReadToEnd());
                            (_propertyBase as View).ViewItems.Add(item.Item as ViewItem2);
                        }
                    }

                }

            }
        }
        #endregion Private methods
    }
}
