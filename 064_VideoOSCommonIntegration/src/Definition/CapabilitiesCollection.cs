/*
 * Wraps the XML-serializable capability entries of a driver definition in keyed objects.
 * CapabilitiesCollection builds one CapabilityDefinition per capability element when it is
 * constructed, keys each by name, and offers lookup by name or by a type reference id resolved
 * through MainDefinition.Base. Each CapabilityDefinition reads its flags and settings from its
 * element, using defaults when they are absent, and resolves its TypeDefinition from the
 * capability's type name on first access. It validates a candidate value against the active type
 * content, either by enumeration membership or by an int or double range check. A candidate that
 * cannot be converted raises ArgumentException, while bounds in the definition that cannot be read
 * raise InvalidDefinitionException.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;

using VideoOS.Common.Integration.Definition.Schema;

namespace VideoOS.Common.Integration.Definition
{
    /// <summary>
    /// Collection of <see cref="CapabilityDefinition"/>.
    /// </summary>
    public class CapabilitiesCollection : KeyedCollection<string, CapabilityDefinition>
    {
        #region Private fields

        /// <summary>
        /// Used to resolve type reference ids and type names against the whole definition.
        /// </summary>
        MainDefinition mainDefinition;
        /// <summary>
        /// The raw capabilities element, which may be null. Its hwid is shared by every capability
        /// in this collection.
        /// </summary>
        capabilitiesType capabilities;

        #endregion

        #region Constructor and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="CapabilitiesCollection"/> class.
        /// </summary>
        /// <param name="mainDefinition">The main definition.</param>
        /// <param name="capabilities">The capabilities.</param>
        public CapabilitiesCollection(MainDefinition mainDefinition, capabilitiesType capabilities)
        {
            this.mainDefinition = mainDefinition;
            this.capabilities = capabilities;
            // A null element or a null capability array leaves the collection empty rather than
            // failing.
            if (this.capabilities != null && this.capabilities.capability != null)
            {
                foreach (capabilityType capability in this.capabilities.capability)
                {
                    // Add keys the item through GetKeyForItem, so two capability elements with the
                    // same name make KeyedCollection throw ArgumentException.
                    Add(new CapabilityDefinition(this.mainDefinition, this.capabilities, capability));
                }
            }
        }
        #endregion

        #region Overriden public methods
        /// <summary>
        /// When implemented in a derived class, extracts the key from the specified element.
        /// </summary>
        /// <param name="item">The element from which to extract the key.</param>
        /// <returns>
        /// The key for the specified element.
        /// </returns>
        protected override string GetKeyForItem(CapabilityDefinition item)
        {
            // Each item's key is its capability element's name, which is what the indexer and
            // TryGetValue look up.
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            return item.Name;
        }
        #endregion

        #region Public properties

        /// <summary>
        /// Gets the hardware id.
        /// </summary>
        /// <value>The hardware id.</value>
        public Hwid Hwid
        {
            // The hwid text is parsed again on every read, and the capabilities element must be
            // non-null.
            get { return Definition.Hwid.ParseHwid(capabilities.hwid); }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Finds the capability corresponding to the specified reference id of the capability type.
        /// </summary>
        /// <param name="referenceId">The reference id of the capability type.</param>
        /// <returns>The corresponding capability with the same name as the capability type - or null if no such capability exists.</returns>
        public CapabilityDefinition FindByTypeReferenceId(Guid referenceId)
        {
            // With no capabilities element there is nothing to match, so null is returned before
            // the type lookup runs.
            if (capabilities == null)
            {
                return null;
            }
            // The lookup takes three steps: the reference id gives a type name, the type name
            // gives the capability element declaring that type, and that element's name gives the
            // item in this collection.
            string typeName = mainDefinition.Base.FindTypeNameByReferenceId(referenceId);
            capabilityType capabilityXml = capabilities.FindCapabilityByTypeName(typeName);
            if (capabilityXml == null)
            {
                return null;
            }
            try
            {
                // The indexer throws KeyNotFoundException when no item has this name. That case is
                // turned into null so the method keeps its null-on-miss contract.
                return this[capabilityXml.name];
            }
            catch (KeyNotFoundException)
            {
                return null;
            }
        }

        /// <summary>
        /// Gets the value from the dictionary associated with the specified key (name).
        /// </summary>
        /// <param name="name">The name of the capability.</param>
        /// <param name="capabilityDefinition">The capability definition.</param>
        /// <returns></returns>
        public bool TryGetValue(string name, out CapabilityDefinition capabilityDefinition)
        {
            // KeyedCollection creates its lookup dictionary only when the first item is added, so
            // an empty collection answers false here instead of failing on a null dictionary.
            if (Dictionary == null)
            {
                capabilityDefinition = null;
                return false;
            }
            // A null name makes the dictionary throw ArgumentNullException.
            return Dictionary.TryGetValue(name, out capabilityDefinition);
        }

        #endregion
    }

    /// <summary>
    /// Gets a capability definition.
    /// </summary>
    public class CapabilityDefinition
    {
        #region Private fields

        private MainDefinition mainDefinition;
        private capabilitiesType capabilities;
        private capabilityType capability;
        /// <summary>
        /// A cached resolved type, which stays null until TypeDefinition is first read.
        /// </summary>
        TypeDefinition typeDefinition;

        #endregion

        #region Constructor and destructor

        internal CapabilityDefinition(MainDefinition mainDefinition, capabilitiesType capabilities, capabilityType capability)
        {
            this.mainDefinition = mainDefinition;
            this.capabilities = capabilities;
            this.capability = capability;
            // Starting as null makes the first TypeDefinition read perform the lookup.
            typeDefinition = null;
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Gets the XML-serializable base object.
        /// </summary>
        /// <value>The base.</value>
        public capabilityType Base
        {
            [DebuggerStepThrough]
            get { return capability; }
        }

        /// <summary>
        /// Gets the full name.
        /// </summary>
        /// <value>The full name.</value>
        public string FullName
        {
            // The hwid text and the capability name are joined with a backslash, so hwid "H" and
            // name "zoom" give "H\zoom".
            get { return string.Format(CultureInfo.InvariantCulture, @"{0}\{1}", capabilities.hwid, capability.name); }
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name
        {
            [DebuggerStepThrough]
            get { return capability.name; }
        }

        /// <summary>
        /// Gets the hardware id.
        /// </summary>
        /// <value>The hardware id.</value>
        public Hwid Hwid
        {
            [DebuggerStepThrough]
            get { return Definition.Hwid.ParseHwid(capabilities.hwid); }
        }

        /// <summary>
        /// Gets a value indicating whether connection reset is needed before communication is restarted.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [connection reset is needed]; otherwise, <c>false</c>.
        /// </value>
        public bool ResetFeedRequired
        {
            // XmlSerializer's Specified pattern applies here: when the attribute was absent,
            // resetfeed holds only its default, so false is returned whatever it contains.
            [DebuggerStepThrough]
            get { if (!capability.resetfeedSpecified)
                {
                    return false;
                }
                return capability.resetfeed; }
        }

        /// <summary>
        /// Gets the reset wait milliseconds.
        /// </summary>
        /// <value>The reset wait milliseconds.</value>
        public int ResetWaitMilliseconds
        {
            [DebuggerStepThrough]
            get
            {
                int timeout;
                // NumberStyles.None accepts digits only. "250" gives 250, while "-5", " 250",
                // "1,000", null, or a value above int.MaxValue all fall back to 1000.
                return int.TryParse(capability.resetwaitms, NumberStyles.None, CultureInfo.InvariantCulture, out timeout) ? timeout : 1000;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this capability should be included in the initialize.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [include in initialize]; otherwise, <c>false</c>.
        /// </value>
        public bool IncludeInInitialize
        {
            // As with ResetFeedRequired, an absent initset attribute means false.
            [DebuggerStepThrough]
            get { if (!capability.initsetSpecified)
                {
                    return false;
                }
                return capability.initset; }
        }

        /// <summary>
        /// Gets the type definition.
        /// </summary>
        /// <value>The type definition.</value>
        public TypeDefinition TypeDefinition
        {
            get
            {
                // This lock-free check is a fast path for the common case where the type is
                // already resolved.
                if (typeDefinition != null)
                {
                    return typeDefinition;
                }
                // The lock is taken on this instance. The second check inside it stops two threads
                // from each building a TypeDefinition.
                lock (this)
                {
                    if (typeDefinition != null)
                    {
                        return typeDefinition;
                    }
                    // The type is found by the capability's type name, not by reference id.
                    typeType typeXml = mainDefinition.Base.FindTypeByName(capability.type);
                    if (typeXml == null)
                    {
                        // Nothing is cached on failure, so the next read searches again and throws
                        // again. A null type name shows as an empty name in the message.
                        throw new InvalidDefinitionException(string.Format(CultureInfo.InvariantCulture, "Type not found in definition: {0}", capability.type ?? ""));
                    }

                    // The TypeDefinition receives this capability as well as the main definition.
                    typeDefinition = new TypeDefinition(mainDefinition, this, typeXml);
                }
                return typeDefinition;
            }
        }
        #endregion

        #region Public methods

        /// <summary>
        /// Validates the value.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="provider">The provider.</param>
        /// <returns><c>true</c> if the specified value is valid; otherwise, <c>false</c>.</returns>
        public bool ValidateValue(object value, IFormatProvider provider)
        {
            // With no active type content there is nothing to check, so any value is accepted.
            // Reading TypeDefinition can throw InvalidDefinitionException.
            TypeContent typecontent = TypeDefinition.GetActiveTypeContent();
            if (typecontent != null)
            {
                switch (TypeDefinition.ActiveTypeName)
                {
                    case typename.enumeration:
                        return ValidateEnumerationValue(typecontent, value, provider);
                    case typename.data:
                        return ValidateDataContentValue(typecontent, value, provider);
                    // Any active type that is neither enumeration nor data rejects every value.
                    default:
                        return false;
                }
            }
            return true;
        }

        static bool ValidateEnumerationValue(TypeContent typecontent, object value, IFormatProvider provider)
        {
            if (typecontent == null || !typecontent.IsEnumeration)
            {
                return false;
            }
            // The candidate is decoded as a string using the caller's provider, while each
            // enumeration name below is decoded with the invariant culture. The two are then
            // compared with Equals.
            object valueConverted = DefinitionUtility.DecodeTypedValue(datatype.@string, value, provider);
            foreach (enumValueType enumValue in typecontent.AsEnumeration.GetActiveEnumerationValues())
            {
                object converted = DefinitionUtility.DecodeTypedValue(datatype.@string, enumValue.name, CultureInfo.InvariantCulture);
                // The first matching active enumeration value accepts the candidate. Values that
                // are not active are never compared.
                if (valueConverted.Equals(converted))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This method is an instance method because it reads the active data type through
        /// TypeDefinition.
        /// </summary>
        bool ValidateDataContentValue(TypeContent typecontent, object value, IFormatProvider provider)
        {
            if (typecontent != null && typecontent.IsData)
            {
                switch (TypeDefinition.ActiveDataType)
                {
                    case datatype.@int:
                        return ValidateIntValue(typecontent, value, provider);
                    case datatype.@double:
                        return ValidateDoubleValue(typecontent, value, provider);
                }
            }
            // Data types other than int and double, and content that is not data, are accepted
            // without any check.
            return true;
        }

        static bool ValidateIntValue(TypeContent typecontent, object value, IFormatProvider provider)
        {
            int valueConverted;
            try
            {
                // The candidate is converted with the caller's provider. Each of the three
                // conversion failures is reported as ArgumentException on "value", with the
                // original as the inner exception.
                valueConverted = Convert.ToInt32(value, provider);
            }
            catch (FormatException exception)
            {
                throw new ArgumentException("Unable to convert the value to an Int32.", "value", exception);
            }
            catch (InvalidCastException exception)
            {
                throw new ArgumentException("Unable to convert the value to an Int32.", "value", exception);
            }
            catch (OverflowException exception)
            {
                throw new ArgumentException("Unable to convert the value to an Int32.", "value", exception);
            }
            try
            {
                // Both bounds are optional and inclusive, and they are read with the invariant
                // culture. For example, with min "0" and max "100", a value of 100 gives true and
                // 101 gives false.
                if (typecontent != null && typecontent.AsData.Base.minvalue != null)
                {
                    int minvalueConverted = Convert.ToInt32(typecontent.AsData.Base.minvalue, CultureInfo.InvariantCulture);
                    if (valueConverted < minvalueConverted)
                    {
                        return false;
                    }
                }
                if (typecontent != null && typecontent.AsData.Base.maxvalue != null)
                {
                    int maxvalueConverted = Convert.ToInt32(typecontent.AsData.Base.maxvalue, CultureInfo.InvariantCulture);
                    if (valueConverted > maxvalueConverted)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                throw new InvalidDefinitionException("The value could not be validated due to errors in the driver definition.", exception);
            }
        }

        static bool ValidateDoubleValue(TypeContent typecontent, object value, IFormatProvider provider)
        {
            double valueConverted;
            try
            {
                // The candidate uses the caller's provider but the bounds always use the invariant
                // culture. Under a comma-decimal provider, "2,5" gives 2.5, yet a bound must still
                // be written as "2.5".
                valueConverted = Convert.ToDouble(value, provider);
            }
            catch (FormatException exception)
            {
                throw new ArgumentException("Unable to convert the value to a double.", "value", exception);
            }
            catch (InvalidCastException exception)
            {
                throw new ArgumentException("Unable to convert the value to a double.", "value", exception);
            }
            catch (OverflowException exception)
            {
                throw new ArgumentException("Unable to convert the value to a double.", "value", exception);
            }
            try
            {
                // Comparisons with NaN are false, so a NaN candidate passes both bound checks and
                // gives true.
                if (typecontent != null && typecontent.AsData.Base.minvalue != null)
                {
                    double minvalueConverted = Convert.ToDouble(typecontent.AsData.Base.minvalue, CultureInfo.InvariantCulture);
                    if (valueConverted < minvalueConverted)
                    {
                        return false;
                    }
                }
                if (typecontent != null && typecontent.AsData.Base.maxvalue != null)
                {
                    double maxvalueConverted = Convert.ToDouble(typecontent.AsData.Base.maxvalue, CultureInfo.InvariantCulture);
                    if (valueConverted > maxvalueConverted)
                    {
                        return false;
                    }
                }
                return true;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                throw new InvalidDefinitionException("The value could not be validated due to errors in the driver definition.", exception);
            }
        }
        #endregion
    }
}
