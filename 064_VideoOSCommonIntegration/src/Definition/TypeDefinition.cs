using System.Xml.XPath;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Common.Integration.Definition
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.Text.RegularExpressions;
    using VideoOS.Utilities.Scripting;

    /// <summary>
    /// Represents a type of a capability in the the driver definition, allowing for querying for properties and active type definitions.
    /// </summary>
    public class TypeDefinition
    {
        private MainDefinition mainDefinition;
        private CapabilityDefinition capability;
        private Schema.typeType type;

        public ILog Logger { get; private set; }

        /// <summary>
        /// Initializes a new instance of the TypeDefinition class
        /// </summary>
        /// <param name="mainDefinition">The global main definition object</param>
        /// <param name="capability">The capability that this type knows about</param>
        /// <param name="type">The original type</param>
        internal TypeDefinition(MainDefinition mainDefinition, CapabilityDefinition capability, Schema.typeType type)
        {
            this.mainDefinition = mainDefinition;
            this.capability = capability;
            this.type = type;
            Logger = LogManager.GetLogger("MainApplication");
        }

        /// <summary>
        /// Gets the underlying xml serializable version of the definition
        /// </summary>
        public Schema.typeType Base
        {
            [DebuggerStepThrough]
            get { return type; }
        }

        /// <summary>
        /// Gets the Name
        /// </summary>
        public string Name
        {
            [DebuggerStepThrough]
            get { return type.name; }
        }

        /// <summary>
        /// Gets a value indicating whether this type is visible by default in a client.
        /// Default value: true
        /// </summary>
        public bool Visible
        {
            get
            {
                // A missing visible attribute counts as visible.
                return (!type.visibleSpecified || type.visible);
            }
        }

        /// <summary>
        /// Gets the access mode on this type - read or readwrite
        /// </summary>
        public Schema.access Access
        {
            [DebuggerStepThrough]
            get { return type.access; }
        }

        /// <summary>
        /// Gets a value indicating wether this type is always read-only
        /// </summary>
        public bool IsReadOnly
        {
            [DebuggerStepThrough]
            get { return Access == Schema.access.read; }
        }

        /// <summary>
        /// Gets the data type of the active typedef
        /// <para>Note: use <see cref="GetActiveTypeDefinition" /> to actually get the definition</para>
        /// </summary>
        public Schema.datatype ActiveDataType
        {
            get
            {
                Schema.typedefType typedef = GetActiveTypeDefinition;
                if (typedef == null)
                {
                    throw new ActiveTypeDefinitionMissingException("No active typedef found for the capability. Capability: " + capability.FullName);
                }

                return typedef.datatype;
            }
        }

        /// <summary>
        /// Gets the type name of the active typedef
        /// <para>Note: use <see cref="GetActiveTypeDefinition" /> to actually get the definition</para>
        /// </summary>
        public Schema.typename ActiveTypeName
        {
            get
            {
                Schema.typedefType typedef = GetActiveTypeDefinition;
                if (typedef == null)
                {
                    throw new ActiveTypeDefinitionMissingException("No active typedef found for the capability. Capability: " + capability.FullName);
                }

                return typedef.typename;
            }
        }

        /// <summary>
        /// Gets the DisplayName in the default language of the client installed on the machine
        /// </summary>
        public string DisplayNameResolved
        {
            get
            {
                return type.displayname.Resolve();
            }
        }

        /// <summary>
        /// Gets the DisplayName.ReferenceId of the type
        /// <para>The id is used to form relations between multiple instances of this type definition.</para>
        /// </summary>
        public Guid DisplayNameReferenceId
        {
            get { return new Guid(type.displayname.referenceid); }
        }

        /// <summary>
        /// Gets the ReferenceId of the type
        /// <para>The id is used to form relations between multiple instances of this type definition.</para>
        /// </summary>
        public Guid ReferenceId
        {
            [DebuggerStepThrough]
            get { return new Guid(type.referenceid); }
        }

        /// <summary>
        /// Evaluate all typedef definition objects in their list and return the first that is active (showWhen)
        /// </summary>
        public Schema.typedefType GetActiveTypeDefinition
        {
            get
            {
                try
                {
                    // Order matters: the first typedef whose select is true wins, and an empty
                    // select always matches.
                    foreach (Schema.typedefType typedef in type.typedef)
                    {
                        if (SelectResult(mainDefinition, capability, typedef.select))
                        {
                            return typedef;
                        }
                    }
                }
                catch(NullReferenceException nre)
                {
                    var message = nre.Message;

                    Logger.LogError("Type definition of a device is missing " + message);
                    return null;
                }
                return null;
            }
        }

        /// <summary>
        /// Evaluate definitions of 'content', 'inputcontent' and 'outputcontent'
        /// Return the one that is active (showWhen)
        /// Return null if none of the definitions are active
        /// See <see cref="GetActiveTypeDefinition"/>
        /// </summary>
        public TypeContent GetActiveTypeContent()
        {
            Schema.typedefType typedef = GetActiveTypeDefinition;
            if (typedef == null)
            {
                return null;
            }

            if (typedef.Items != null)
            {
                foreach (Schema.typedefcontentType tdcont in typedef.Items)
                {
                    if (SelectResult(mainDefinition, capability, tdcont.select))
                    {
                        return new TypeContent(mainDefinition, capability, typedef, tdcont);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Resolve the select string if there is any.
        /// </summary>
        /// <returns>true if select string matches</returns>
        internal static bool SelectResult(MainDefinition mainDefinition, CapabilityDefinition capability, string select)
        {
            // A missing or blank select is always true.
            if (select == null || select.Trim().Length == 0)
            {
                return true;
            }

            XPathDocument doc = null;
            XPathNavigator nav = null;
            XPathNavigator capNav = null;
            string resultExpression = select;
            while (true)
            {
                // Each pass replaces the first {...} group with true or false until none remain.
                // For example "{fps=30} && {./x}" becomes "true && false" before the script is
                // run.
                Match m = Regex.Match(resultExpression, "(\\{(?<innerExpression>[^}]*)})");
                if (!m.Success)
                {
                    break;
                }

                string innerExpression = m.Groups["innerExpression"].Value;
                // Forms are [xpath:expr|]name=value or [hwid|]name=value, compared to a static
                // setting. Anything else is an XPath test run relative to the capability node.
                Match setM = Regex.Match(innerExpression, "^((xpath:(?<hwidxpath>.+)|(?<hwid>[a-z0-9:\\.]+))\\|)?(?<capability>[a-z0-9]+)=(?<value>.*)$", RegexOptions.IgnoreCase);
                if (setM.Success)
                {
                    string hwid;
                    string settingCapability = setM.Groups["capability"].Value;
                    string expectedValue = setM.Groups["value"].Value;
                    Group hwidXPathGroup = setM.Groups["hwidxpath"];
                    Group hwidGrouop = setM.Groups["hwid"];
                    if (hwidXPathGroup.Success)
                    {
                        // The XPath document and capability node are looked up only when first
                        // needed and then reused for every later group.
                        if (doc == null)
                        {
                            doc = mainDefinition.DefinitionAsXPathDoc;
                            nav = doc.CreateNavigator();
                        }

                        if (capNav == null)
                        {
                            string capabilityXPath =
                                string.Format(CultureInfo.InvariantCulture,
                                              "//capabilities[@hwid='{0}']/capability[./name='{1}']",
                                              capability.Hwid.Text, capability.Name);
                            capNav = nav.SelectSingleNode(capabilityXPath);
                            if (capNav == null)
                            {
                                throw new InvalidDefinitionException("Unable to find xml node for the capability in the definition xml. Capability: " + capability.FullName);
                            }
                        }

                        XPathNavigator hwidNav = capNav.SelectSingleNode(hwidXPathGroup.Value);
                        if (hwidNav == null)
                        {
                            throw new InvalidDefinitionException(string.Format(CultureInfo.InvariantCulture, "Unable to find xml node containing hwid to use in select expression. Capability: '{0}'; XPath: '{1}'", capability.FullName, hwidXPathGroup.Value));
                        }

                        hwid = hwidNav.Value;
                    }
                    else if (hwidGrouop.Success)
                    {
                        hwid = hwidGrouop.Value;
                    }
                    else
                    {
                        hwid = capability.Hwid.Text;
                    }

                    // This defines a setting
                    string value = DefinitionUtility.GetStaticSettingValue(mainDefinition.Base, hwid, settingCapability);
                    // Exact, case-sensitive string match; a missing setting counts as false.
                    string replaceString = (value != null && value == expectedValue) ? "true" : "false";
                    // Replace changes every copy of the same group at once, which is fine because
                    // they would evaluate the same.
                    resultExpression = resultExpression.Replace(m.Value, replaceString);
                }
                else
                {
                    if (doc == null)
                    {
                        doc = mainDefinition.DefinitionAsXPathDoc;
                        nav = doc.CreateNavigator();
                    }

                    if (capNav == null)
                    {
                        string capabilityXPath =
                            string.Format(CultureInfo.InvariantCulture,
                                          "//capabilities[@hwid='{0}']/capability[./name='{1}']",
                                          capability.Hwid.Text, capability.Name);
                        capNav = nav.SelectSingleNode(capabilityXPath);
                        if (capNav == null)
                        {
                            throw new InvalidDefinitionException("Unable to find xml node for the capability in the definition xml. Capability: " + capability.FullName);
                        }
                    }

                    // This is an XPath expression
                    string replaceString = capNav.SelectSingleNode(innerExpression) != null ? "true" : "false";
                    resultExpression = resultExpression.Replace(m.Value, replaceString);
                }
            }

            try
            {
                // The shared evaluator is used by one thread at a time.
                lock (JScriptEvaluator.Instance)
                {
                    return (bool)JScriptEvaluator.Instance.Evaluate(resultExpression);
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch
            {
                // Any script error or non-bool result counts as false; only out-of-memory is
                // rethrown.
                return false;
            }
        }
    }
}
