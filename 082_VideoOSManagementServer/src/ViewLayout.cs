/*
 * Stores, validates and exposes view layouts, the grid definitions that belong to a view layout
 * group. Each static operation on ViewLayout opens a layout component from the request context,
 * calls it once and disposes it. Create, update and delete first make the GENERIC_WRITE
 * application permission check, and update also refuses any id found in the fixed set of built-in
 * layout GUIDs. UpdateLayoutValidate checks the name, description and layout XML before a write,
 * filling in missing root attributes and handing the normalized XML back through its ref
 * parameters. ViewLayoutGeneric maps layouts to generic objects for reads only, and the exception
 * types carry fixed error codes for the not-found, duplicate-name and built-in-change cases.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Xml;
using VideoOS.Management.Common;
using VideoOS.Management.Server.Properties;
using VideoOS.Utilities.Database;
using VideoOS.Management.Server.ConfigurationApi;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Represents the Server side implementation of a View Layout in the Management Server.
    /// A View Layout defines views in a grid, that switch focus between a time range set by live or playback time
    /// View layout groups are a grouping of view layouts.
    /// </summary>   
    public class ViewLayout
    {
        /// <summary>
        /// Written into the ViewLayoutType attribute by CheckAttributes when the layout root
        /// element has none; a supplied value is kept as is.
        /// </summary>
        private const string DefaultLayoutType = "VideoOS.RemoteClient.Application.Data.ViewLayouts.ViewLayoutCustom, VideoOS.RemoteClient.Application";

        /// <summary>
        /// Ids of the layouts that UpdateViewLayout and CheckLayoutIdForChange refuse to change.
        /// IsBuiltinLayout compares parsed Guid values, so the case and brace form of an id's text
        /// do not affect the match.
        /// </summary>
        private static HashSet<Guid> BuiltInLayout = new HashSet<Guid> {
            new Guid("{E4391AE5-7D96-4A0F-835A-9019A73F269A}"),
            new Guid("{DA344FBC-2607-47AA-9660-C562F536F48A}"),
            new Guid("{04515830-C0FE-4057-B7D2-DA0FAA5AC308}"),
            new Guid("{DADA8BBB-A82B-4719-9AFD-23397C5795BA}"),
            new Guid("{864234DC-8BCC-4F4A-8579-7856804F8655}"),
            new Guid("{1A2D8100-9DE2-4789-B758-A3F80732526E}"),
            new Guid("{4C1C5058-4543-4053-A225-AECFEF6A3CC4}"),
            new Guid("{C807A2C1-ED3A-413B-9A55-F1261F152BDF}"),
            new Guid("{8F62B5AC-6036-4115-AEC2-1DE3F9708A5A}"),
            new Guid("{5DE4886B-6BB9-42D9-AC32-8575DB337764}"),
            new Guid("{B7C02CE1-5F66-4886-B0C8-018224A59621}"),
            new Guid("{1707F761-7C59-42C7-94CD-D5A6DD140F6E}"),
            new Guid("{00FB21C4-26F5-49A3-922E-0B8608500CE8}"),
            new Guid("{4D344D3B-3A8E-425E-B72D-711279BA6037}"),
            new Guid("{095E5CC8-B81B-46AE-8BA2-31565F13CD56}"),
            new Guid("{9677F4FF-2CCF-450F-8E55-7CAAAD2A2F04}"),
            new Guid("{6F499FD2-FDDC-4F55-820A-47EAAE4F853A}"),
            new Guid("{B564DF2C-9906-4C0C-BBB9-BD6A599A38C0}"),
            new Guid("{CE64DDC3-D27A-42BE-8465-ED780E748E49}"),
            new Guid("{64CED8EF-4000-4A9C-AEE9-F1F8A2B64ED4}"),
            new Guid("{AAAEF1E1-F157-4132-ADF7-FBA45FAC722C}"),
            new Guid("{6D39CF5D-CB2E-493F-8C2B-3A25857C14E3}"),
            new Guid("{D6C1BC0E-9319-4CB4-98D7-80D953CCF6B7}"),
            new Guid("{BDDA290A-8413-4B99-B266-B7DB2263A3FE}"),
            new Guid("{A8B0EC85-5F87-489B-ADF2-296185BFADD6}"),
            new Guid("{EDB95D6D-A010-4450-B60A-9A0C043C3E9A}"),
            new Guid("{EB69A2FE-78C0-4D3D-BF02-1C0109FC2265}"),
            new Guid("{05ECB5E7-564A-4192-92B8-2BA99F89081C}"),
            new Guid("{240578D7-6A67-46DC-8D88-09AAEDD65378}"),
            new Guid("{85500509-2959-42C2-8559-B31D40B59B2B}"),
            new Guid("{2ADE8E95-31BC-4B3D-B73A-41606B1C2B52}"),
            new Guid("{8F51EEE7-89B0-4180-8662-D5B7484CE756}"),
            new Guid("{F4F41DC1-F987-4D74-9246-2D70634D25B0}"),
            new Guid("{9C9559E1-72A6-4CD0-80CE-E966B1D8BA84}"),
            new Guid("{6D299029-AB1E-4D04-9FD5-0B13FA265B90}"),
            new Guid("{82A7ECE4-9DCF-4AB5-8407-05DC420826D5}"),
            new Guid("{9D182F63-AAA8-4225-8062-03B6132BD0E0}"),
            new Guid("{61D83F34-0780-4670-957F-ACA4E94D4B29}"),
            new Guid("{9CEB86BA-84F9-4975-889D-F6691C0B3F14}"),
            new Guid("{B26008F8-FD36-4952-B769-C90EDD034E6C}"),
            new Guid("{50A202CF-9CE1-4EC0-A09D-036CD8C80511}"),
         };

        /// <summary>
        /// ViewLayout unique Id.
        /// </summary>   
        public string Id { get; set; }

         /// <summary>
        /// ViewLayout name.
        /// </summary>   
        public string Name { get; set; }

        /// <summary>
        /// ViewLayout description.
        /// </summary>   
        public string Description { get; set; }

        /// <summary>
        /// ViewLayout Definition in XML.
        /// </summary>   
        public String DefinitionXml { get; set; }

        /// <summary>
        /// Create date. Valid on Get operation only.
        /// </summary>
        public DateTime CreatedDate { get; set; }

        /// <summary>
        /// Modify date. Valid on Get operation only.
        /// </summary>
        public DateTime LastModified { get; set; }

        /// <summary>
        /// ViewLayout ViewLayoutGroup Id.
        /// </summary>   
        public string ViewLayoutGroupId { get; set; }

        /// <summary>
        /// A component is created for this one call and disposed by the using block. The result is
        /// whatever the component's QueryViewLayout returns for the id.
        /// </summary>
        internal static ViewLayout QueryViewLayoutById(IGeminiRequestContext requestContext, string id)
        {
            ViewLayout viewLayout = null;
            using (IViewLayoutComponent viewLayoutComponent = requestContext.CreateViewLayoutComponent())
            {
                viewLayout = viewLayoutComponent.QueryViewLayout(id);
            }
            return viewLayout;
        }

        /// <summary>
        /// Bulk form of the lookup above. The component receives the whole id array in a single
        /// call inside one using scope.
        /// </summary>
        internal static ViewLayout[] QueryViewLayoutByIds(IGeminiRequestContext requestContext, string[] ids)
        {
            ViewLayout[] viewLayouts = new ViewLayout[0];
            using (IViewLayoutComponent viewLayoutComponent = requestContext.CreateViewLayoutComponent())
            {
                viewLayouts = viewLayoutComponent.QueryViewLayoutsByIds(ids);
            }
            return viewLayouts;
        }

        /// <summary>
        /// Lists the ids of the layouts in one layout group. ViewLayoutGeneric uses it when the
        /// parent entity is ViewLayoutGroup.
        /// </summary>
        internal static string[] QueryViewLayoutIdsByViewGroupId(IGeminiRequestContext requestContext, string viewgroupId)
        {
            string[] id = new string[0];
            using (IViewLayoutComponent viewLayoutComponent = requestContext.CreateViewLayoutComponent())
            {
                id = viewLayoutComponent.QueryViewLayoutIds(viewgroupId);
            }
            return id;
        }

        internal static void CreateViewLayout(IGeminiRequestContext requestContext, string id, string viewLayoutGroupId, string name, string description, string definitionXml)
        {
            // The permission check is made before the component is opened, so storage is only
            // reached after it returns.
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            using (IViewLayoutComponent viewLayoutComponent = requestContext.CreateViewLayoutComponent())
            {
                viewLayoutComponent.CreateViewLayout(id, viewLayoutGroupId, name, description, definitionXml);
            }
        }

        /// <summary>
        /// Order matters: permission first, then the built-in guard, and only then the component
        /// update.
        /// </summary>
        internal static void UpdateViewLayout(IGeminiRequestContext requestContext, string id, string name, string description, string definitionXml)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            // Built-in ids are rejected before any component is created. An id that does not parse
            // as a GUID passes this guard.
            if (IsBuiltinLayout(id))
                throw new BuiltInViewLayoutCannotBeChangedException();

            using (IViewLayoutComponent viewLayoutComponent = requestContext.CreateViewLayoutComponent())
            {
                viewLayoutComponent.UpdateViewLayout(id, name, description, definitionXml);
            }
        }

        /// <summary>
        /// Same permission check as create and update, then the delete is handed to the component
        /// under the given id.
        /// </summary>
        internal static void DeleteViewLayout(IGeminiRequestContext requestContext, string id)
        {
            requestContext.GetSecurityManagerService().CheckApplicationPermission(requestContext, "GENERIC_WRITE");

            using (IViewLayoutComponent viewLayoutComponent = requestContext.CreateViewLayoutComponent())
            {
                viewLayoutComponent.DeleteViewLayout(id);
            }
        }

        /// <summary>
        /// Pre-write validation that runs the name check, then the description check (which may
        /// rewrite description through ref), then the XML check. The XML check rewrites
        /// definitionXml with any root attributes it had to add. viewGroupId and id are the values
        /// that the XML's attributes must match or receive.
        /// </summary>
        internal static void UpdateLayoutValidate(
            string name,
            ref string description,
            ref string definitionXml,
            string viewGroupId,
            string id
            )
        {
            Validation.CheckName(name, "Name", true);
            Validation.CheckDescription(ref description, "Description", true);
            CheckDefinitionXml(ref definitionXml, viewGroupId, id);
        }

        /// <summary>
        /// Standalone form of the built-in guard. It throws for exactly the ids that
        /// IsBuiltinLayout accepts.
        /// </summary>
        internal static void CheckLayoutIdForChange(string id)
        {
            if (IsBuiltinLayout(id))
                throw new BuiltInViewLayoutCannotBeChangedException();
        }

        internal static bool IsBuiltinLayout(string layoutGuid)
        {
            Guid testMatch;
            // TryParse returns false for null, empty or non-GUID text, giving false. Example:
            // "e4391ae5-7d96-4a0f-835a-9019a73f269a" without braces parses to the same Guid as the
            // first set entry and returns true.
            if (Guid.TryParse(layoutGuid, out testMatch) && BuiltInLayout.Contains(testMatch))
                return true;
            return false;
        }

        /// <summary>
        /// The flag named fail is set to true only after a ViewItems element under a ViewLayout
        /// root has been fully checked. A root with another name, a layout without ViewItems, or
        /// text that cannot be parsed therefore ends in ArgumentException "Invalid format".
        /// Specific content problems instead raise PropertyInvalidException from inside the try.
        /// </summary>
        private static void CheckDefinitionXml(ref string definitionXml, string viewGroupId, string id)
        {
            bool fail = false;
            XmlDocument doc = new XmlDocument();
            try
            {
                // Malformed text makes LoadXml throw XmlException, which the catch below turns
                // into the generic ArgumentException.
                doc.LoadXml(definitionXml);
                // The XmlDocument indexer returns the first child element with this name, which
                // here is the document's root element; it is null when the root has any other
                // name.
                XmlNode layoutNode = doc["ViewLayout"];

                if (layoutNode != null)
                {
                    // Attributes are checked and filled in before the icon and items, so a
                    // mismatched Id or group id throws even when the rest of the XML is valid.
                    CheckAttributes(doc, layoutNode, viewGroupId, id);

                    XmlNode icon = layoutNode["ViewLayoutIcon"];
                    if (icon != null)
                    {
                        try
                        {
                            // Decoded only to prove the text is base64; the bytes are discarded. A
                            // FormatException becomes a PropertyInvalidException naming
                            // definitionXml.
                            Convert.FromBase64String(icon.InnerText);
                        }
                        catch (FormatException)
                        {
                            throw new PropertyInvalidException("Invalid format, ViewLayoutIcon value is not base64", "definitionXml");
                        }
                    }

                    // The relative path matches only a ViewItems element that is a direct child of
                    // the ViewLayout element.
                    XmlNode viewItems = layoutNode.SelectSingleNode("ViewItems");
                    if (viewItems != null)
                    {
                        XmlNodeList nodeList = viewItems.SelectNodes("ViewItem");
                        // Each direct ViewItem child must contain Position with X and Y and Size
                        // with Width and Height. Only their presence is checked, not their values.
                        // Example: <Position><X>0</X></Position> throws the ".X or .Y missing"
                        // message.
                        foreach (XmlNode node in nodeList)
                        {
                            XmlNode position = node["Position"];
                            if (position == null)
                            {
                                throw new PropertyInvalidException("Invalid format, position missing", "definitionXml");
                            }
                            if (position["X"] == null || position["Y"] == null)
                            {
                                throw new PropertyInvalidException("Invalid format, position.X or .Y missing", "definitionXml");
                            }
                            XmlNode size = node["Size"];
                            if (size == null)
                            {
                                throw new PropertyInvalidException("Invalid format, size missing", "definitionXml");
                            }
                            if (size["Width"] == null || size["Height"] == null)
                            {
                                throw new PropertyInvalidException("Invalid format, size.Width or .Height missing", "definitionXml");
                            }
                        }
                        // Reached once every item has passed; a ViewItems element with no ViewItem
                        // children also reaches here.
                        fail = true;
                        // OuterXml serializes the whole document, including attributes
                        // CheckAttributes appended, so the caller's string becomes this normalized
                        // form.
                        definitionXml = doc.OuterXml;
                    }
                }
            }
            catch (XmlException e)
            {
                // Only parse errors land here. PropertyInvalidException thrown above is not an
                // XmlException and propagates unchanged.
                Trace.WriteLine("Layout definitionXml Invalid: " + e.Message);
                fail = false;
            }

            if (!fail)
            {
                throw new ArgumentException("Invalid format", "definitionXml");
            }
        }

        /// <summary>
        /// Ensures the root element carries ViewLayoutType, Id and ViewLayoutGroupId. Missing ones
        /// are appended from the default and the parameters; an existing Id or group id must equal
        /// the parameter, ignoring case.
        /// </summary>
        private static void CheckAttributes(XmlDocument doc, XmlNode node, string viewGroupId, string id)
        {
            XmlAttributeCollection attCol = node.Attributes;
            if (attCol == null) throw new ArgumentException("Invalid format, no attributes", "definitionXml");

            // attCol refers to node.Attributes, so attributes appended through node.Attributes are
            // the ones later read and serialized.
            XmlAttribute att = attCol["ViewLayoutType"];
            if (att == null)
            {
                att = doc.CreateAttribute("ViewLayoutType");
                att.Value = DefaultLayoutType;
                node.Attributes.Append(att);
            }

            // A missing Id is added with the expected id value, so callers may omit it from the
            // XML.
            att = attCol["Id"];
            if (att == null)
            {
                att = doc.CreateAttribute("Id");
                att.Value = id;
                node.Attributes.Append(att);
            }
            else
            {
                // Example: Id="abc" with id "ABC" passes the ordinal ignore-case comparison;
                // Id="abc" with id "abd" throws.
                if (string.Compare(att.Value, id, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    throw new PropertyInvalidException("Invalid format, ID has invalid value", "definitionXml");
                }
            }

            // Same rule as Id: appended when absent, otherwise it must match viewGroupId ignoring
            // case.
            att = attCol["ViewLayoutGroupId"];
            if (att == null)
            {
                att = doc.CreateAttribute("ViewLayoutGroupId");
                att.Value = viewGroupId;
                node.Attributes.Append(att);
            }
            else
            {
                if (string.Compare(att.Value, viewGroupId, StringComparison.OrdinalIgnoreCase) != 0)
                {
                    throw new PropertyInvalidException("Invalid format, ViewLayoutGroupId has invalid value", "definitionXml");
                }
           }
        }
    }

    /// <summary>
    /// The ViewLayout is not found in the database.
    /// </summary>
    [Serializable]
    public class ViewLayoutNotFoundException
      : AdministrationSubsystemException
    {
        /// <summary>
        /// The default error code
        /// </summary>
        protected override int ErrorCodeDefault { get { return 61030; } }

        /// <summary>
        /// Create a new ViewLayoutNotFoundException.
        /// </summary>
        [SqlError(61030)]
        public ViewLayoutNotFoundException()
            : base(VmoResources.VMO61030)
        {
        }
    }

    /// <summary>
    /// This exception is thrown when attempting to create or modify a ViewLayout name such that it would result 
    /// in a duplicate name.
    /// </summary>
    [Serializable]
    public class DuplicateNameException
        : AdministrationSubsystemException
    {

        /// <summary>
        /// The default error code
        /// </summary>
        protected override int ErrorCodeDefault { get { return 61034; } }

        /// <summary>
        /// Create a new DuplicateNameException.
        /// </summary>
        /// <param name="ex">Inner exception.</param>
        /// <param name="databaseError">Database error.</param>
        [SqlError(61034)]
        public DuplicateNameException(DatabaseException ex, DatabaseError databaseError)
            : this(
                DatabaseErrorExtensions.FormatMessage(databaseError),
                ex)
        {
            // databaseError must not be null; the null check runs after the chained constructor
            // has already formatted the message from it.
            if (databaseError == null)
                throw new ArgumentNullException("databaseError");
            // The error code reported becomes the database's error number instead of the default
            // 61034.
            ErrorCode = databaseError.Number;
        }

        /// <summary>
        /// Create a new DuplicateNameException.
        /// </summary>
        public DuplicateNameException()
          : base(VmoResources.VMO61034)
        {
        }

        /// <summary>
        /// Create a new DuplicateNameException.
        /// </summary>
        /// <param name="message">The message.</param>
        public DuplicateNameException(string message) : base(message) { }

        /// <summary>
        /// Create a new DuplicateNameException.
        /// </summary>
        /// <param name="message">The message.</param>
        /// <param name="inner">The exception that caused this exception.</param>
        public DuplicateNameException(string message, Exception inner) : base(message, inner) { }

        /// <summary>
        /// Create a new DuplicateNameException.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DuplicateNameException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        { }
    }

    /// <summary>
    /// This exception is thrown when attempting to modify or delete a ViewLayout that is a built in layout
    /// </summary>
    [Serializable]
    public class BuiltInViewLayoutCannotBeChangedException
      : AdministrationSubsystemException
    {

        /// <summary>
        /// The default error code
        /// </summary>
        protected override int ErrorCodeDefault { get { return 61035; } }

        /// <summary>
        /// Create a new BuiltInViewLayoutCannotBeChangedException.
        /// </summary>
        [SqlError(61035)]
        public BuiltInViewLayoutCannotBeChangedException()
            : base(VmoResources.VMO61035)
        {
        }
    }

    /// <summary>
    /// Management Server entity ViewLayout that implements the IGenericObjectSupport2 interface. See that interface for a description about the 
    /// members of this class.
    /// </summary>
    [EntityName("ViewLayout")]
    internal class ViewLayoutGeneric : IGenericObjectSupport2
    {
        /// <summary>
        /// Implementation of IGenericObjectSupport2.QueryObject2
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="entityName"></param>
        /// <param name="id"></param>
        /// <param name="propertiesToLoad"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public GenericObject2 QueryObject2(IGeminiRequestContext requestContext, string entityName, string id, string[] propertiesToLoad, int clientVersion)
        {
            // A null layout from the query gives a null generic object rather than an exception.
            return ConvertToGenericObject2(ViewLayout.QueryViewLayoutById(requestContext, id));
        }

        /// <summary>
        /// Implementation of IGenericObjectSupport2.QueryObjects
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="ids"></param>
        /// <param name="propertiesToLoad"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public GenericObject2[] QueryObjects(IGeminiRequestContext requestContext, string[] ids, string[] propertiesToLoad, int clientVersion)
        {
            // Layouts are converted in the order the query returned them; any null entry stays
            // null in the result.
            return ConvertToGenericObject2s(ViewLayout.QueryViewLayoutByIds(requestContext, ids));
        }

        /// <summary>
        /// Implementation of IGenericObjectSupport2.QueryObjectCollectionIds
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="entityName"></param>
        /// <param name="parentEntityName"></param>
        /// <param name="parentId"></param>
        /// <param name="propertiesToLoad"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public string[] QueryObjectCollectionIds(IGeminiRequestContext requestContext, string entityName, string parentEntityName, string parentId, string[] propertiesToLoad, int clientVersion)
        {
            // Children are only listed under a ViewLayoutGroup parent. Any other parent entity
            // name gets an empty array.
            if (parentEntityName == "ViewLayoutGroup")
            {
                return ViewLayout.QueryViewLayoutIdsByViewGroupId(requestContext, parentId);
            }
            return new string[0];
        }

        /// <summary>
        /// Implementation of IGenericObjectSupport2.CreateObject2
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="entityName"></param>
        /// <param name="properties"></param>
        /// <param name="customProperties"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public GenericObject2 CreateObject2(IGeminiRequestContext requestContext, string entityName, ObjectProperty2[] properties, CustomProperty[] customProperties, int clientVersion)
        {
            // Layouts cannot be created through the generic interface; creation goes through
            // ViewLayout.CreateViewLayout.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Implementation of IGenericObjectSupport2.UpdateObject2
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="genericObject"></param>
        /// <param name="customProperties"></param>
        /// <param name="clientVersion"></param>
        /// <returns></returns>
        public GenericObject2 UpdateObject2(IGeminiRequestContext requestContext, GenericObject2 genericObject, CustomProperty[] customProperties, int clientVersion)
        {
            // Generic updates are refused; changes go through ViewLayout.UpdateViewLayout, which
            // applies the permission and built-in checks.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Implementation of IGenericObjectSupport2.DeleteObject2
        /// </summary>
        /// <param name="requestContext"></param>
        /// <param name="id"></param>
        /// <param name="clientVersion"></param>
        public void DeleteObject2(IGeminiRequestContext requestContext, string id, int clientVersion)
        {
            // Generic deletes are refused; deletion goes through ViewLayout.DeleteViewLayout.
            throw new NotSupportedException();
        }

        /// <summary>
        /// Builds a flat property list plus one relation to the owning group. Null input maps to
        /// null so single and bulk queries can pass results straight through.
        /// </summary>
        private static GenericObject2 ConvertToGenericObject2(ViewLayout viewLayout)
        {
            if (viewLayout == null)
                return null;
            List<ObjectProperty2> properties = new List<ObjectProperty2>();
            properties.Add(new ObjectProperty2("Id", viewLayout.Id));
            properties.Add(new ObjectProperty2("Name", viewLayout.Name));
            properties.Add(new ObjectProperty2("Description", viewLayout.Description));
            properties.Add(new ObjectProperty2("DefinitionXml", viewLayout.DefinitionXml));
            // The dates are passed as DateTime values, not strings, and are only meaningful on
            // objects returned by a query.
            properties.Add(new ObjectProperty2("LastModified", viewLayout.LastModified));
            properties.Add(new ObjectProperty2("CreatedDate", viewLayout.CreatedDate));
            // The group id is exposed under the property key ParentServerGroupId, and again below
            // as the ViewLayoutGroup relation.
            properties.Add(new ObjectProperty2("ParentServerGroupId", viewLayout.ViewLayoutGroupId));

            List<RelationProperty> relations = new List<RelationProperty>();
            // Added even when the group id is null or empty, so every converted layout carries
            // exactly one relation.
            relations.Add(new RelationProperty("ViewLayoutGroup", viewLayout.ViewLayoutGroupId));

            return new GenericObject2(viewLayout.Id, "ViewLayout", properties.ToArray(), relations.ToArray());
        }

        private static GenericObject2[] ConvertToGenericObject2s(ViewLayout[] viewLayouts)
        {
            List<GenericObject2> list = new List<GenericObject2>();

            // Each input element produces one output element, so the result has the same length as
            // the input.
            foreach (ViewLayout viewLayout in viewLayouts)
                list.Add(ConvertToGenericObject2(viewLayout));
            
            return list.ToArray();
        }
    }
}
