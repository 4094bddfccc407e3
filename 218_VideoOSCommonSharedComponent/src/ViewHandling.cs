/*
 * Builds, reads and synchronizes view definitions that are held as XML fragments. The create
 * methods write a small element with XmlWriter into a MemoryStream and parse the text back through
 * the ViewData or ViewItemData factories. GetViewGroupData walks a server group tree depth first
 * and gathers each node's stored XML definition into one ViewGroupData, then returns its full XML.
 * SetViewGroupData goes the other way: it finds the target group, deletes server groups, views and
 * properties that the new data no longer holds, then creates or updates the rest through
 * SaveOrUpdateGroups, SaveOrUpdateViews and UpdateViewItems. The internal static
 * _smartClientApplicationId is state shared by all calls and is stamped onto groups and changed
 * view items as they are written.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using VideoOS.Common.SharedComponent.Data.ViewLayout;
using VideoOS.Common.SharedComponent.ViewHandlingInterfaces;

using System.Threading.Tasks;

namespace VideoOS.Common.SharedComponent
{
    /// <summary>
    /// This class includes a collection of methods to manage Views on the VMO. This include functionality to
    /// find the ViewLayout, create a ViewItem, get ViewItemInformation and install a ViewGroup onto a VMO.
    ///
    /// Note that many of the methods use parameters, which are referred in the documentation as "described in the .."
    /// documents. These references are recommendations on how to fill out the parameters.
    /// </summary>
    public static class ViewHandling
    {
        /// <summary>
        /// The name of the smartClientId attribute in view items, groups and views.
        /// </summary>
        public const string SmartClientIdAttributeName = "smartClientId";

        /// <summary>
        /// Created a ViewData object from a ViewLayout.  This object can in turn be used to update a View policy.
        /// </summary>
        /// <param name="viewLayoutXml">Input. Must be a valid ViewLayout definition. See StructureOfViewlayout.txt for an example</param>
        /// <param name="viewName">Input.  This is the name of the resulting view</param>
        /// <returns>The ViewData definition.  Use this in calls to ViewPolicyAdmin methods to update or create a new view.  Empty cameraviewitems will be created for all view items in the layout</returns>
        public static ViewData CreateViewDataFromViewLayout(string viewLayoutXml, string viewName)
        {
            // Both checks sit before the try block, so these SharedComponentExceptions reach the
            // caller as thrown rather than being wrapped.
            if (string.IsNullOrEmpty(viewLayoutXml))
                throw new SharedComponentException("The ViewLayoutXml cannot be null or empty");

            if (string.IsNullOrEmpty(viewName))
                throw new SharedComponentException("The ViewName cannot be null or empty");

            try
            {
                // A malformed document, or one that does not match ViewLayout, makes the
                // serializer throw, and the general catch below rewraps that with the
                // layout-reading message.
                XmlReader myXmlReader = XmlReader.Create(new StringReader(viewLayoutXml));
                XmlSerializer serializer = new XmlSerializer(typeof(ViewLayout));
                ViewLayout viewLayout = serializer.Deserialize(myXmlReader) as ViewLayout;

                ViewData viewData;
                // The view element is produced with XmlWriter rather than string concatenation, so
                // values such as viewName are escaped by the writer.
                using (MemoryStream fs = new MemoryStream())
                {
                    var settings = new XmlWriterSettings();
                    settings.Encoding = Encoding.UTF8;
                    // With no declaration, the text read back starts directly with the view
                    // element.
                    settings.OmitXmlDeclaration = true;

                    using (XmlWriter writer = XmlWriter.Create(fs, settings))
                    {
                        writer.WriteStartElement("view");
                        // Every call draws a fresh Guid, so two views built from the same layout
                        // get different ids.
                        writer.WriteAttributeString("id", Guid.NewGuid().ToString());
                        writer.WriteAttributeString("displayname", viewName);
                        writer.WriteAttributeString("shortcut", "");
                        writer.WriteAttributeString("viewlayouttype", viewLayout.ViewLayoutType);
                        writer.WriteStartElement("properties");
                        writer.WriteStartElement("property");
                        writer.WriteAttributeString("name", "LayoutProperty");
                        // WriteRaw puts the GetViewLayout text into the value attribute exactly as
                        // returned, with no escaping by the writer, so any escaping it needs must
                        // already be in that string.
                        writer.WriteStartAttribute("value");
                        writer.WriteRaw(viewLayout.GetViewLayout());
                        writer.WriteEndAttribute();
                        writer.WriteEndElement();   //property
                        writer.WriteEndElement();   //properties
                        writer.WriteEndElement();   //view

                        // Flush moves the buffered output into the stream and Seek rewinds it;
                        // without both, the reader would start at the end of the stream and get an
                        // empty string.
                        writer.Flush();
                        fs.Seek(0, SeekOrigin.Begin);
                        viewData = ViewData.CreateFromXMLDefinition(new StreamReader(fs, Encoding.UTF8).ReadToEnd());
                    }
                }

                // One empty item is added per ViewItem in the layout, at positions 0 to n-1 in
                // layout order; for example, a layout with four ViewItems gives items at positions
                // 0, 1, 2 and 3.
                int positionCounter = 0;
                foreach (ViewItem vitem in viewLayout.ViewItems)
                {
                    // Guid.Empty and an empty camera name are accepted here because CreateViewItem
                    // checks those only for Camera items; no smartClientId is passed, so none is
                    // written.
                    ViewItemData viewItem = ViewHandling.CreateViewItem(ViewItemType.Empty,
                        Guid.NewGuid(),
                        "Empty ViewItem",
                        Guid.Empty, "", null);

                    // The post-increment places the first item at position 0.
                    viewData.SetViewItemData(positionCounter++, viewItem.PartialXML);
                }

                return viewData;
            }
            catch (SharedComponentException)
            {
                // SharedComponentExceptions from inner calls pass through unchanged; any other
                // exception is wrapped once below.
                throw;
            }
            catch (Exception ex)
            {
                throw new SharedComponentException("Error while reading the viewLayoutxml", ex);
            }
        }

        /// <summary>
        /// The method get ViewItemInformation from a ViewItem entity that is described in the .."DRARIVEL View Object.docx" document.
        /// </summary>
        /// <param name="partialXML">Input.  </param>
        /// <param name="viewItemType">Output. The type of ViewItem </param>
        /// <param name="id">Output. The Id  of the ViewItem </param>
        /// <param name="cameraId">Output. The Id of the camera used by the ViewItem </param>
        /// <returns>true if success, false otherwise. (In case of failure the values will be "set" equal to the enum values "Unknown" or Guid.Empty a the latter represent an unset value).</returns>
        public static bool GetViewItemInformation(string partialXML, out ViewItemType viewItemType, out Guid id, out Guid cameraId)
        {
            // The outputs start at their unset values, so every false return leaves them defined.
            viewItemType = ViewItemType.Unknown;
            id = Guid.Empty;
            cameraId = Guid.Empty;

            try
            {
                ViewItemData viewItem = ViewItemData.CreateFromXMLDefinition(partialXML);
                // A definition that parses but carries Guid.Empty as its id is treated as a
                // failure and reaches the false return with all outputs still unset.
                if (viewItem != null && viewItem.Id != Guid.Empty)
                {
                    id = viewItem.Id;
                    viewItemType = viewItem.ViewItemType;

                    // Only Camera and Empty can return true; any other type falls out of the
                    // switch to the false return with id and viewItemType already set from the
                    // parsed item.
                    switch (viewItemType)
                    {
                        case ViewItemType.Camera:
                            CameraViewItemInformation cameraViewItem = viewItem.ViewItemInformation as CameraViewItemInformation;
                            // A Camera item whose information is not a CameraViewItemInformation
                            // breaks out and returns false, keeping its id and type but leaving
                            // cameraId empty.
                            if (cameraViewItem != null)
                            {
                                cameraId = cameraViewItem.CameraId;
                                return true;
                            }
                            break;
                        case ViewItemType.Empty:
                            return true;
                        case ViewItemType.Unknown:
                            return false;
                    }
                }
            }
            catch (XmlException)
            {
                // An XmlException is turned into a false return instead of an exception; cameraId
                // is still Guid.Empty from the start.
                viewItemType = ViewItemType.Unknown;
                id = Guid.Empty;
            }
            catch (Exception ex)
            {
                // Any other failure is wrapped and thrown, so callers must handle both a false
                // result and a SharedComponentException.
                throw new SharedComponentException("Could not get ViewItemInformation", ex);
            }
            
            return false;
        }

        /// <summary>
        /// Gets the ViewLayout Icon as used on the VMO
        /// </summary>
        /// <param name="xml">Xml from the viewlayout</param>
        /// <returns>Returns the viewlayoutIcon</returns>
        public static Bitmap GetViewLayoutIcon(string xml)
        {
            try
            {
                // A null xml makes the StringReader constructor throw, and that is wrapped like
                // any other failure.
                XmlSerializer deserializer = new XmlSerializer(typeof(ViewLayout));
                StringReader reader = new StringReader(xml);
                XmlTextReader xmlReader = new XmlTextReader(reader);

                ViewLayout viewLayout = deserializer.Deserialize(xmlReader) as ViewLayout;
                // Both readers are closed once deserialization has finished, before the icon is
                // returned.
                xmlReader.Close();
                reader.Close();

                return viewLayout.Icon;
            }
            catch (Exception ex)
            {
                throw new SharedComponentException("Error in GetViewLayoutIcon", ex);
            }
        }

        /// <summary>
        /// Creates a camera ViewItemData with default settings from a camera.
        /// </summary>
        /// <param name="viewItemType">Only use Empty or Camera</param>
        /// <param name="id">The viewItem Id</param>
        /// <param name="name">Shown name of the viewitem</param>
        /// <param name="cameraId">Id of the camera</param>
        /// <param name="cameraName">Name of the camera</param>
        /// <param name="smartClientId">The Id of the Smart Client</param>
        /// <returns>The resulting ViewItemData</returns>
        public static ViewItemData CreateViewItem(ViewItemType viewItemType, Guid id, string name, Guid cameraId, string cameraName, string smartClientId = null)
        {
            // A freshly constructed ViewItemSettings is passed, so camera items get whatever
            // defaults that constructor sets.
            return CreateViewItem(viewItemType, id, name, cameraId, cameraName, new ViewItemSettings(), smartClientId);
        }

        /// <summary>
        /// Creates a camera ViewItemData from a camera.
        /// </summary>
        /// <param name="viewItemType">Only use Empty or Camera</param>
        /// <param name="id">The viewItem Id</param>
        /// <param name="name">Shown name of the viewitem</param>
        /// <param name="cameraId">Id of the camera</param>
        /// <param name="cameraName">Name of the camera</param>
        /// <param name="settings">The settings of the viewItem. see <see cref="VideoOS.Common.SharedComponent.ViewItemSettings"/></param>
        /// <param name="smartClientId">The Id of the Smart Client</param>
        /// <returns>The resulting ViewItemData</returns>
        public static ViewItemData CreateViewItem(ViewItemType viewItemType, Guid id, string name, Guid cameraId, string cameraName, ViewItemSettings settings, string smartClientId = null)
        {
            ViewItemData viewItem = null;

            // The type and name checks sit outside the try, so NotSupportedException and
            // ArgumentNullException reach the caller unwrapped, while the camera checks inside the
            // try are wrapped in SharedComponentException by the general catch.
            if (viewItemType != ViewItemType.Camera &&
                viewItemType != ViewItemType.Empty)
                throw new NotSupportedException(string.Format(CultureInfo.InvariantCulture, "The {0} ViewItemType is not supported. Only use Camera or Empty ViewItemType", viewItemType.ToString()));

            if (string.IsNullOrEmpty(name))
                throw new ArgumentNullException("name", "The name has to be a valid string");

            try
            {
                using (MemoryStream fs = new MemoryStream())
                {
                    // Named settings2 because the parameter already uses the name settings.
                    var settings2 = new XmlWriterSettings();
                    settings2.Encoding = Encoding.UTF8;
                    settings2.OmitXmlDeclaration = true;

                    using (XmlWriter writer = XmlWriter.Create(fs, settings2))
                    {
                        switch (viewItemType)
                        {
                            case ViewItemType.Camera:
                                // Camera name and id are checked only for Camera items; Empty
                                // items accept Guid.Empty and an empty name, which
                                // CreateViewDataFromViewLayout relies on.
                                if (string.IsNullOrEmpty(cameraName))
                                    throw new ArgumentException("CameraName cannot be null or empty when a CameraViewItem is created");

                                if (cameraId == Guid.Empty)
                                    throw new ArgumentException("CameraId cannot be " + Guid.Empty + ".");

                                writer.WriteStartElement("viewitem");
                                writer.WriteAttributeString("id", id.ToString());
                                writer.WriteAttributeString("displayname", name);
                                writer.WriteAttributeString("shortcut", "");
                                // The type attribute is a fixed assembly-qualified type name;
                                // Empty items write a different one below.
                                writer.WriteAttributeString("type", "VideoOS.RemoteClient.Application.Data.ContentTypes.CameraContentType.CameraViewItem, VideoOS.RemoteClient.Application");

                                // The attribute is written only for a non-empty id, so the null
                                // default leaves it out.
                                if (!string.IsNullOrEmpty(smartClientId))
                                    writer.WriteAttributeString(SmartClientIdAttributeName, smartClientId);

                                writer.WriteStartElement("iteminfo");
                                writer.WriteAttributeString("cameraid", cameraId.ToString());
                                writer.WriteAttributeString("lastknowncameradisplayname", cameraName);
                                // Numeric settings are formatted with the invariant culture, so
                                // the text does not change with the machine's locale; the three
                                // flags that follow use plain ToString.
                                writer.WriteAttributeString("imagequality", settings.ImageQuality.ToString(CultureInfo.InvariantCulture));
                                writer.WriteAttributeString("framerate", settings.FrameRate.ToString(CultureInfo.InvariantCulture));
                                writer.WriteAttributeString("ipixsplitmode", settings.IpixSplitMode.ToString(CultureInfo.InvariantCulture));
                                writer.WriteAttributeString("maintainimageaspectratio", settings.MaintainImageAspectRatio.ToString());
                                writer.WriteAttributeString("keepimagequalitywhenmaximized", settings.KeepImageQualityWhenMaximized.ToString());
                                writer.WriteAttributeString("updateonmotiononly", settings.UpdateOnMotionOnly.ToString());
                                writer.WriteAttributeString("soundonmotion", settings.SoundOnMotion.ToString(CultureInfo.InvariantCulture));
                                writer.WriteAttributeString("soundonevent", settings.SoundOnEvent.ToString(CultureInfo.InvariantCulture));
                                writer.WriteAttributeString("smartsearchgridwidth", settings.SmartSearchGridWidth.ToString(CultureInfo.InvariantCulture));
                                writer.WriteAttributeString("smartsearchgridheight", settings.SmartSearchGridHeight.ToString(CultureInfo.InvariantCulture));
                                writer.WriteAttributeString("smartsearchgridmask", settings.SmartSearchGridMask);
                                // Closes iteminfo, so the properties element below becomes its
                                // sibling inside viewitem.
                                writer.WriteEndElement();   //item

                                // Both item types end with an empty properties element.
                                writer.WriteStartElement("properties");
                                writer.WriteEndElement();

                                writer.WriteEndElement();   //viewitem
                                break;

                            case ViewItemType.Empty:
                                writer.WriteStartElement("viewitem");
                                writer.WriteAttributeString("id", id.ToString());
                                writer.WriteAttributeString("displayname", name);
                                writer.WriteAttributeString("shortcut", "");
                                writer.WriteAttributeString("type", "VideoOS.RemoteClient.Application.Data.Configuration.EmptyViewItem, VideoOS.RemoteClient.Application");

                                if (!string.IsNullOrEmpty(smartClientId))
                                    writer.WriteAttributeString(SmartClientIdAttributeName, smartClientId);

                                writer.WriteStartElement("properties");
                                writer.WriteEndElement();

                                writer.WriteEndElement();   //viewitem
                                break;

                            default:
                                throw new SharedComponentException("The ViewItem " + viewItemType.ToString() + " is not known by the system.");
                        }

                        writer.Flush();
                        fs.Seek(0, SeekOrigin.Begin);
                        // The text is read while the writer is still open; the earlier Flush makes
                        // sure it is complete.
                        viewItem = ViewItemData.CreateFromXMLDefinition(new StreamReader(fs, Encoding.UTF8).ReadToEnd());
                    }
                }

                // Id is set again from the argument after parsing, so the returned object always
                // carries the requested id.
                viewItem.Id = id;
                return viewItem;
            }
            catch (SharedComponentException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new SharedComponentException("Error while creating a viewitem", ex);
            }
        }

        /// <summary>
        /// Returns the first entry in ViewItemsInfo enumeration order whose item type is Empty, or
        /// null when there is none; each entry must carry ViewItemData.
        /// </summary>
        private static ViewItemInfo GetFirstEmptyViewItem(ViewData defaultView)
        {
            foreach (ViewItemInfo vi in defaultView.ViewItemsInfo)
            {
                if (vi.ViewItemData.ViewItemType == ViewItemType.Empty)
                    return vi;
            }

            return null;
        }

        /// <summary>
        /// Counts the entries whose item type is Empty; gives 0 when the view has none.
        /// </summary>
        private static int GetNumberOfEmptyItems(ViewData defaultView)
        {
            int numberOfEmptyItems = 0;
            foreach (ViewItemInfo vi in defaultView.ViewItemsInfo)
            {
                if (vi.ViewItemData.ViewItemType == ViewItemType.Empty)
                    ++numberOfEmptyItems;
            }

            return numberOfEmptyItems;
        }

        /// <param name="serverViewGroup">A serverViewGroup</param>
        public static string GetViewGroupData(IViewGroup serverViewGroup)
        {
            // A fresh empty list is passed on, so callers do not have to supply one.
            return GetViewGroupData(serverViewGroup, new List<Guid>());
        }

        /// <param name="serverViewGroup">A serverViewGroup</param>
        public static string GetViewGroupData(IViewGroup serverViewGroup, List<Guid> idOnObjectsToUpdate)
        {
            try
            {
                // The root group's stored XML definition, or "" when the property is absent.
                string xmlDefinition = GetCustomProperty(serverViewGroup.CustomProperties);

                //in this case we want to create a new GroupViewpolicy. We fake the xmldefinition in order to not if in the viewpolicy object
                if (string.IsNullOrEmpty(xmlDefinition))
                    xmlDefinition = @"<viewgroup xmlns=""""><properties /></viewgroup>";

                // The root definition is parsed first, and the recursive read then appends every
                // child group and view to it.
                ViewGroupData viewGroupData = ViewGroupData.CreateFromXMLDefinition(xmlDefinition);
                ReadViewGroups(serverViewGroup.ViewGroups, viewGroupData, idOnObjectsToUpdate);

                // The whole assembled tree is returned as one XML string.
                return viewGroupData.GetFullXML();
            }
            catch (Exception ex)
            {
                // Every failure, including a null group, is wrapped in SharedComponentException.
                throw new SharedComponentException("An error occured in GetViewGroupData", ex);
            }
        }

        /// <summary>
        /// Handles the top level only, where groups are added to the ViewGroupData root; deeper
        /// levels are handled by ReadGroups, which adds them to a GroupData.
        /// </summary>
        private static void ReadViewGroups(IViewGroups viewGroups, ViewGroupData viewGroupData, List<Guid> idOnObjectsToUpdate)
        {
            foreach (IViewGroup viewGroup in viewGroups)
            {
                string xmlDefinition = GetCustomProperty(viewGroup.CustomProperties);
                //For backward compatibility: ViewGroups must have proper ViewGroupData. Trying to create something proper out of nothing...
                if (string.IsNullOrWhiteSpace(xmlDefinition))
                    xmlDefinition = CreateGroupXml(viewGroup.Id, viewGroup.Name);

                // The server id replaces the parsed id, so later matching in SetViewGroupData
                // compares server ids.
                GroupData groupData = viewGroupData.AddGroupData(xmlDefinition);
                groupData.Id = viewGroup.Id;

                // Subgroups are read before the group's own views, so the tree is filled depth
                // first.
                ReadGroups(viewGroup.ViewGroups, groupData, idOnObjectsToUpdate);
                ReadViews(viewGroup.Views, groupData, idOnObjectsToUpdate);
            }
        }

        //For backward compatibility: ViewGroups must have proper ViewGroupData. Trying to create something proper out of nothing...
        private static string CreateGroupXml(Guid viewGroupId, string viewGroupName)
        {
            //<group id="95f784e4-0cc8-4a2a-b220-9475c5fd1248" displayname="2 x 4 nested layout" shortcut=""><properties /></group>

            using (MemoryStream memStream = new MemoryStream())
            {
                var settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                settings.OmitXmlDeclaration = true;

                // CloseOutput is false by default, so disposing the writer leaves memStream open
                // and still rewound for the reader below.
                using (XmlWriter writer = XmlWriter.Create(memStream, settings))
                {
                    writer.WriteStartElement("group");
                    writer.WriteAttributeString("id", viewGroupId.ToString());
                    // The name goes through WriteAttributeString, so characters such as quotes or
                    // ampersands are escaped.
                    writer.WriteAttributeString("displayname", viewGroupName);
                    writer.WriteAttributeString("shortcut", "");

                    writer.WriteStartElement("properties");
                    writer.WriteEndElement(); //properties

                    writer.WriteEndElement(); //group

                    writer.Flush();
                    memStream.Seek(0, SeekOrigin.Begin);
                }

                // The reader owns the stream at this point and disposing it closes memStream,
                // after the string has been read.
                using (StreamReader sr = new StreamReader(memStream, Encoding.UTF8))
                {
                    return sr.ReadToEnd();
                }
            }
        }

        private static void ReadGroups(IViewGroups viewGroups, GroupData viewGroupData, List<Guid> idOnObjectsToUpdate)
        {
            // Sibling groups are read sequentially in server order, and each adds to the same
            // parent GroupData, as the top level does in ReadViewGroups.
            foreach (IViewGroup viewGroup in viewGroups)
            {
                string xmlDefinition = GetCustomProperty(viewGroup.CustomProperties);

                //For backward compatibility: ViewGroups must have proper ViewGroupData. Trying to create something proper out of nothing...
                if (string.IsNullOrWhiteSpace(xmlDefinition))
                    xmlDefinition = CreateGroupXml(viewGroup.Id, viewGroup.Name);

                GroupData groupData = viewGroupData.AddGroupData(xmlDefinition);
                groupData.Id = viewGroup.Id;

                // Reading has no depth limit; it follows the server tree as deep as it goes,
                // unlike SaveOrUpdateGroups, which caps nesting.
                ReadGroups(viewGroup.ViewGroups, groupData, idOnObjectsToUpdate);
                ReadViews(viewGroup.Views, groupData, idOnObjectsToUpdate);
            }
        }

        /// <summary>
        /// Items are placed at positions 0 to n-1 in the order the server enumerates them, not by
        /// IViewItem.Position, which UpdateViewItems uses.
        /// </summary>
        private static void ReadViews(IViews views, GroupData group, List<Guid> idOnObjectsToUpdate)
        {
            foreach (IView serverView in views)
            {
                ViewData viewData = group.AddViewData(serverView.DefinitionXml);
                viewData.Id = serverView.Id;

                int i = 0;
                foreach (IViewItem viewItem in serverView.ViewItems)
                {
                    // SetViewItemData returns the stored item, and its Id is overwritten with the
                    // server item's id.
                    viewData.SetViewItemData(i++, viewItem.DefinitionXml).Id = viewItem.Id;
                }
            }
        }

        /// <summary>
        /// The plain name is tried first, then numbered suffixes starting at 2; for example, with
        /// "Cameras" and "Cameras (2)" taken, the result is "Cameras (3)". The suffix is always
        /// added to the original name, never to a previous result.
        /// </summary>
        internal static string GetUniqueViewGroupName(string name, IViewGroups viewGroups)
        {
            int counter = 2;
            string finalName = name;

            while (viewGroups.Contains(finalName))
            {
                // Stops with an exception if the counter ever reaches int.MaxValue, before it
                // could overflow.
                if (counter == int.MaxValue)
                    throw new SharedComponentException("Cannot create a unique name for " + name + ". InstallViewGroupOnVMO failed.");

                finalName = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", name, counter++);
            }
            return finalName;
        }

        /// <summary>
        /// Same naming scheme as GetUniqueViewGroupName, checked against the view names of one
        /// group.
        /// </summary>
        private static string GetUniqueViewName(string name, IViews views)
        {
            int counter = 2;
            string finalName = name;

            while (views.Contains(finalName))
            {
                if (counter == int.MaxValue)
                    throw new SharedComponentException("Cannot create a unique name for " + name + ". InstallViewGroupOnVMO failed.");
                finalName = string.Format(CultureInfo.InvariantCulture, "{0} ({1})", name, counter++);
            }
            return finalName;
        }

        /// <summary>
        /// Only UnspecifiedError and Success are returned here; any failure after the target group
        /// has been found comes out as a wrapped exception.
        /// </summary>
        public static SetViewGroupDataResultType SetViewGroupData(Guid viewGroupId, ViewGroupData newViewGroupdata, IViewGroups viewGroups)
        {
            try
            {
                // Level 1 means a top-level group; it becomes 2 when the group is found under the
                // private group, which leaves one fewer level before the nesting cap in
                // SaveOrUpdateGroups.
                int level = 1;
                IViewGroup parentViewGroup = null;
                try
                {
                    // A throwing indexer and a null result are both treated as "not found".
                    parentViewGroup = viewGroups[viewGroupId];
                }
                catch { }
                if (parentViewGroup == null)
                {
                    //get the private viewgroup
                    parentViewGroup = viewGroups[_privateViewGroupXPCOId];
                    // The private group lookup is not guarded by its own catch, so an exception
                    // there is wrapped by the outer catch.
                    if (parentViewGroup != null)
                    {
                        parentViewGroup = parentViewGroup.ViewGroups[viewGroupId];
                        if (parentViewGroup == null)
                        {
                            return SetViewGroupDataResultType.UnspecifiedError;
                        }
                    }
                    else
                    {
                        return SetViewGroupDataResultType.UnspecifiedError;
                    }
                    level++;
                }

                //Update Groups XmlDefinition if  groups are present in the xml structure
                if (parentViewGroup.CustomProperties.Contains(VMOConstants.CustomPropertyXmlDefinition))
                {
                    // The property is written only when its text differs, which avoids a server
                    // update for unchanged data.
                    if (parentViewGroup.CustomProperties[VMOConstants.CustomPropertyXmlDefinition].Value != newViewGroupdata.PartialXML)
                    {
                        parentViewGroup.CustomProperties[VMOConstants.CustomPropertyXmlDefinition].Value = newViewGroupdata.PartialXML;
                        parentViewGroup.CustomProperties[VMOConstants.CustomPropertyXmlDefinition].Update();
                    }
                }
                else
                {
                    parentViewGroup.NewCustomProperty(VMOConstants.CustomPropertyXmlDefinition, newViewGroupdata.PartialXML).Create();
                }

                // Groups go into a queue so that DeleteItems deletes them in the order they were
                // collected, children before parents.
                var serverViewGroupsToBeDeleted = new Queue<IViewGroup>();
                var serverViewsToBeDeleted = new List<IView>();
                var customPropertiesToBeDeleted = new List<ICustomProperty>();
                CreateListOfItemsToBeDeleted(newViewGroupdata.Groups, parentViewGroup, ref serverViewGroupsToBeDeleted, ref serverViewsToBeDeleted, ref customPropertiesToBeDeleted);

                // Deletion runs before saving, and matching is by Id only, so a group or view
                // whose Id is missing from the new data is removed even if one with the same name
                // is created next.
                DeleteItems(serverViewGroupsToBeDeleted, serverViewsToBeDeleted, customPropertiesToBeDeleted);

                //Save new
                SaveOrUpdateGroups(newViewGroupdata.Groups, parentViewGroup, false, level);

                // uniqueNames was passed as false, so names from the new data are used without
                // numbered suffixes.
                return SetViewGroupDataResultType.Success;
            }
            catch (Exception ex)
            {
                throw new SharedComponentException("An error occured in SetViewGroupData", ex);
            }
        }

        /// <summary>
        /// Order is properties, then views, then groups in queue order; for example, unmatched
        /// group A holding group B gives A's properties, B's views, A's views, then B, then A.
        /// </summary>
        private static void DeleteItems(Queue<IViewGroup> groupsToBeDeleted, List<IView> viewsToBeDeleted, List<ICustomProperty> customPropertiesToBeDeleted)
        {
            foreach (ICustomProperty customProperty in customPropertiesToBeDeleted)
            {
                customProperty.Delete();
            }

            foreach (IView viewToBeDeleted in viewsToBeDeleted)
            {
                viewToBeDeleted.Delete();
            }

            foreach (IViewGroup viewGroup in groupsToBeDeleted)
            {
                viewGroup.Delete();
            }
        }

        /// <summary>
        /// Each server child group is matched by Id against groupsData; a match is compared
        /// recursively, and a group with no match is scheduled for deletion along with its whole
        /// subtree. Views held directly by the starting group are not compared here, only those of
        /// its child groups, and groupsData must not be null when the server group has children.
        /// </summary>
        private static void CreateListOfItemsToBeDeleted(IList<GroupData> groupsData,
            IViewGroup viewGroup,
            ref Queue<IViewGroup> groupsToBeDeleted,
            ref List<IView> viewsToBeDeleted,
            ref List<ICustomProperty> customPropertiesToBeDeleted)
        {
            foreach (IViewGroup serverViewGroup in viewGroup.ViewGroups)
            {
                GroupData groupData = GetGroupData(groupsData, serverViewGroup.Id);

                if (groupData == null)
                {
                    // Only the unmatched group's own custom properties are collected; its
                    // subgroups are deleted without collecting their properties.
                    foreach (ICustomProperty p in serverViewGroup.CustomProperties)
                    {
                        customPropertiesToBeDeleted.Add(p);
                    }
                    DeleteAllSubItemsInViewGroup(serverViewGroup, ref groupsToBeDeleted, ref viewsToBeDeleted);
                }
                else
                {
                    CreateListOfItemsToBeDeleted(groupData.Groups, serverViewGroup, ref groupsToBeDeleted, ref viewsToBeDeleted, ref customPropertiesToBeDeleted);
                    AddViewsToDeletedItems(groupData.Views, serverViewGroup, ref viewsToBeDeleted);
                }
            }
        }

        /// <summary>
        /// Post-order walk: subgroups are enqueued before their parent and views before the group
        /// that holds them, so deleting from the queue goes from the deepest level upward.
        /// </summary>
        private static void DeleteAllSubItemsInViewGroup(IViewGroup viewGroupToBeDeleted, ref Queue<IViewGroup> groupsToBedeleted, ref List<IView> viewsToBeDeleted)
        {
            foreach (IViewGroup subViewGroup in viewGroupToBeDeleted.ViewGroups)
            {
                DeleteAllSubItemsInViewGroup(subViewGroup, ref groupsToBedeleted, ref viewsToBeDeleted);
            }

            foreach (IView subView in viewGroupToBeDeleted.Views)
            {
                viewsToBeDeleted.Add(subView);
            }
            groupsToBedeleted.Enqueue(viewGroupToBeDeleted);
        }

        /// <summary>
        /// Server views of a matched group whose Id does not appear in viewsData are added for
        /// deletion.
        /// </summary>
        private static void AddViewsToDeletedItems(IList<ViewData> viewsData, IViewGroup group, ref List<IView> viewsToBeDeleted)
        {
            foreach (IView serverView in group.Views)
            {
                ViewData viewData = GetViewData(viewsData, serverView.Id);

                if (viewData == null)
                {
                    viewsToBeDeleted.Add(serverView);
                }
            }
        }

        /// <summary>
        /// Linear search for the first ViewData with the given Id; returns null when none matches.
        /// </summary>
        private static ViewData GetViewData(IList<ViewData> viewsData, Guid viewId)
        {
            ViewData viewData = null;
            foreach (ViewData vg in viewsData)
            {
                if (vg.Id == viewId)
                {
                    viewData = vg;
                    break;
                }
            }
            return viewData;
        }

        /// <summary>
        /// Linear search for the first GroupData with the given Id; returns null when none matches.
        /// </summary>
        private static GroupData GetGroupData(IList<GroupData> data, Guid viewGroupId)
        {
            GroupData groupData = null;
            foreach (GroupData vg in data)
            {
                if (vg.Id == viewGroupId)
                {
                    groupData = vg;
                    break;
                }
            }
            return groupData;
        }

        /// <summary>
        /// Id of the private group that SetViewGroupData searches when the target group is not
        /// found at the top level.
        /// </summary>
        internal static readonly Guid _privateViewGroupXPCOId = new Guid("4BF8A8B0-54AB-4E82-994F-98D8E9584176");
        /// <summary>
        /// With level starting at 1, groups at levels 1 to 10 are stored as real groups; any group
        /// at level 11 or deeper is not created, and its views go into the nearest group above it.
        /// </summary>
        internal static readonly int _maxNumberOfNestedGroupLevels = 12;

        /// <summary>
        /// Mutable and shared by every call in the process; it starts as Guid.Empty and is written
        /// into groups and view items before their XML is stored.
        /// </summary>
        internal static Guid _smartClientApplicationId = Guid.Empty;

        internal static void SaveOrUpdateGroups(IList<GroupData> groupsData, IViewGroup viewGroup, bool uniqueNames, int level)
        {
            if (groupsData != null)
            {
                foreach (GroupData groupData in groupsData)
                {
                    // SmartClientId is set before PartialXML is read below, so the stored text is
                    // produced after the id has been assigned.
                    groupData.SmartClientId = _smartClientApplicationId;

                    IViewGroup serverViewGroup = null;
                    // At the cap the parent stands in for the group, so the else branch below only
                    // saves views, and deeper recursion keeps passing the same parent, flattening
                    // every deeper level into it.
                    if (level >= _maxNumberOfNestedGroupLevels - 1)
                    {
                        serverViewGroup = viewGroup; //To make sure that it does not go one level to deep, we store the viewlayout into the parent viewgroup.
                        //It will then not show up as a group since it will be ignored by the protocol
                    }
                    else
                    {
                        try
                        {
                            // A throwing indexer counts as "not found", which leads to creating a
                            // new group.
                            serverViewGroup = viewGroup.ViewGroups[groupData.Id];
                        }
                        catch { }
                    }

                    if (serverViewGroup == null)
                    {
                        string name = groupData.Name;
                        // The final name, with any suffix, is written back into groupData so that
                        // it matches what the server holds.
                        if (uniqueNames)
                        {
                            name = GetUniqueViewGroupName(name, viewGroup.ViewGroups);
                        }
                        groupData.Name = name;

                        // The group is created on the server first, and its definition property
                        // and views are added only after Create.
                        serverViewGroup = viewGroup.NewViewGroup(name, groupData.Id);
                        serverViewGroup.Create();

                        serverViewGroup.NewCustomProperty(VMOConstants.CustomPropertyXmlDefinition, groupData.PartialXML).Create();

                        SaveOrUpdateViews(groupData.Views, serverViewGroup, uniqueNames);
                    }
                    else
                    {
                        // hasModifications tracks only the name; the definition property is saved
                        // through its own Update call.
                        bool hasModifications = false;
                        if (level < _maxNumberOfNestedGroupLevels - 1)
                        {
                            if (serverViewGroup.CustomProperties.Contains(VMOConstants.CustomPropertyXmlDefinition))
                            {
                                if (serverViewGroup.CustomProperties[VMOConstants.CustomPropertyXmlDefinition].Value != groupData.PartialXML)
                                {
                                    serverViewGroup.CustomProperties[VMOConstants.CustomPropertyXmlDefinition].Value = groupData.PartialXML;
                                    serverViewGroup.CustomProperties[VMOConstants.CustomPropertyXmlDefinition].Update();
                                }
                            }
                            else
                            {
                                serverViewGroup.NewCustomProperty(VMOConstants.CustomPropertyXmlDefinition, groupData.PartialXML).Create();
                            }

                            if (serverViewGroup.Name != groupData.Name)
                            {
                                serverViewGroup.Name = groupData.Name;
                                hasModifications = true;
                            }
                        }

                        SaveOrUpdateViews(groupData.Views, serverViewGroup, uniqueNames);

                        // The group Update runs after its views have been saved and only when it
                        // was renamed.
                        if (hasModifications)
                        {
                            serverViewGroup.Update();
                        }
                    }
                    if (groupData.Groups != null)
                    {
                        // Children recurse with the group just found or created as parent; past
                        // the cap that is still the ancestor group.
                        SaveOrUpdateGroups(groupData.Groups, serverViewGroup, uniqueNames, level + 1);
                    }
                }
            }
        }

        private static void SaveOrUpdateViews(IList<ViewData> viewsData, IViewGroup group, bool uniqueNames)
        {
            if (viewsData != null)
            {
                foreach (ViewData viewData in viewsData)
                {
                    IView serverView = null;
                    try
                    {
                        // A view whose Id lookup throws is treated as new.
                        serverView = group.Views[viewData.Id];
                    }
                    catch { }

                    if (serverView == null)
                    {
                        string name = viewData.Name;
                        if (uniqueNames)
                        {
                            name = GetUniqueViewName(name, group.Views);
                        }
                        viewData.Name = name;
                        IView serverView2 = group.NewView(name, viewData.Id);
                        serverView2.DefinitionXml = viewData.PartialXML;

                        int i = 0;
                        foreach (ViewItemInfo viewItemInfo in viewData.ViewItemsInfo)
                        {
                            // Items are added at positions 0 to n-1 in ViewItemsInfo order, and
                            // the view is created on the server once with all of them.
                            serverView2.AddViewItem(i++, viewItemInfo.ViewItemData.Id, viewItemInfo.ViewItemData.PartialXML);
                        }

                        serverView2.Create();
                    }
                    else
                    {
                        bool hasModifications = false;
                        // Definition and name are compared separately, so the view Update below
                        // runs at most once even if both changed.
                        if (serverView.DefinitionXml != viewData.PartialXML)
                        {
                            serverView.DefinitionXml = viewData.PartialXML;
                            hasModifications = true;
                        }
                        if (serverView.Name != viewData.Name)
                        {
                            serverView.Name = viewData.Name;
                            hasModifications = true;
                        }

                        // Items are updated individually before the view's own Update.
                        UpdateViewItems(viewData.ViewItemsInfo, serverView);

                        if (hasModifications)
                        {
                            serverView.Update();
                        }
                    }
                }
            }
        }

        private static void UpdateViewItems(IList<ViewItemInfo> viewItemsInfo, IView existingView)
        {
            if (viewItemsInfo != null)
            {
                // The loop goes over the server's items and uses each one's Position to find the
                // matching data entry; a data entry with no server item at its position is left
                // untouched.
                foreach (IViewItem serverViewItem in existingView.ViewItems)
                {
                    int position = serverViewItem.Position;

                    // A server position at or past the data count would index outside
                    // viewItemsInfo, so it is reported as an exception instead.
                    if (position >= viewItemsInfo.Count)
                        throw new SharedComponentException("The position number of a viewitem in VMO is greather than the viewitem count in the view.");

                    ViewItemInfo viewItemInfo = viewItemsInfo[position];
                    if (viewItemInfo != null)
                    {
                        ViewItemData viewItemData = viewItemInfo.ViewItemData;
                        if (viewItemData != null)
                        {
                            // A different Id at the same position replaces the server item's
                            // identity and definition, stamping the current smart client id into
                            // the data first.
                            if (viewItemData.Id != serverViewItem.Id)
                            {
                                serverViewItem.ChangeId(viewItemData.Id);
                                viewItemData.SmartClientId = _smartClientApplicationId;
                                serverViewItem.DefinitionXml = viewItemData.PartialXML;
                                serverViewItem.Update();
                            }
                            else
                            {
                                // The smartClientId attribute is cut out of the server text before
                                // comparing, so a difference only in that attribute does not
                                // trigger an update.
                                string serverDef = serverViewItem.DefinitionXml;
                                if (!string.IsNullOrEmpty(serverDef))
                                {
                                    int index = serverDef.IndexOf(SmartClientIdAttributeName);
                                    if (index > 0)
                                        serverDef = serverDef.Remove(index - 1, SmartClientIdAttributeName.Length + 3 + 36 + 1); // + 1 to remove also the space before the attribute
                                }
                                // The data's XML is compared before the id is stamped into it, and
                                // the server item is rewritten only when the texts differ.
                                if (viewItemData.PartialXML != serverDef)
                                {
                                    viewItemData.SmartClientId = _smartClientApplicationId;
                                    serverViewItem.DefinitionXml = viewItemData.PartialXML;
                                    serverViewItem.Update();
                                }
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Returns "" when the property is absent; callers treat that as a missing definition and
        /// fall back.
        /// </summary>
        private static string GetCustomProperty(ICustomProperties properties)
        {
            if (properties.Contains(VMOConstants.CustomPropertyXmlDefinition))
            {
                return properties[VMOConstants.CustomPropertyXmlDefinition].Value;
            }
            return "";
        }

        public enum SetViewGroupDataResultType
        {
            /// <summary>
            /// As the first member, UnspecifiedError is the default value 0; SetViewGroupData
            /// returns it when the target group cannot be found.
            /// </summary>
            UnspecifiedError,

            Success,

            ReadOnlyError,

            // A value the management server (082) maps onto its service's result; appended.
            VersionNotSupported,
        }
    }
}
