/*
 * Wraps one schema capability together with its parent capabilities element, exposing its name, an
 * hwid-qualified full name and a lazily resolved TypeDefinition. ValidateValue uses that type to
 * accept or reject a value. Enumeration types match the value against each enum name after both
 * are decoded to the type's datatype. Data types check int or double values against optional
 * minvalue and maxvalue bounds.
 */
using System;
using VideoOS.Common.Definition.Schema;
using System.Globalization;

namespace VideoOS.Common.Definition
{
    /// <summary>
    /// Exposes a capability
    /// </summary>
    public class CapabilityDefinition
    {
        private MainDefinition mainDefinition;
        private capabilitiesType capabilities;
        private capabilityType capability;
        private TypeDefinition typeDefinition;

        internal CapabilityDefinition(MainDefinition mainDefinition, capabilitiesType capabilities, capabilityType capability)
        {
            this.mainDefinition = mainDefinition;
            this.capabilities = capabilities;
            this.capability = capability;
            typeDefinition = null;
        }

        /// <summary>
        /// Returns the schema capabilitiesType object which CapabilitiesDefinition exposes
        /// </summary>
        public capabilityType Base
        {
            get { return capability; }
        }

        /// <summary>
        /// Returns the setting name in format:  hwid\name
        /// </summary>
        public string FullName
        {
            // For hwid "abc" and name "Zoom" this gives "abc\Zoom".
            get { return string.Format("{0}\\{1}", capabilities.hwid, capability.name); }
        }

        /// <summary>
        /// Returns the setting name
        /// </summary>
        public string Name
        {
            get
            {
                return capability.name;
            }
        }

        /// <summary>
        /// Returns the HWID
        /// </summary>
        public Hwid Hwid
        {
            get { return Hwid.ParseHwid(capabilities.hwid); }
        }

        /// <summary>
        /// Returns the TypeDefinition that describes the value
        /// </summary>
        public TypeDefinition TypeDefinition
        {
            get
            {
                // The first check skips the lock once resolved; the second one inside the lock
                // keeps two threads from both building a TypeDefinition. A type name missing from
                // the definition throws and caches nothing, so every later access throws again.
                if (typeDefinition != null)
                    return typeDefinition;
                lock (this)
                {
                    if (typeDefinition != null)
                        return typeDefinition;
                    typeType type = mainDefinition.Base.FindTypeByName(capability.type);
                    if (type == null)
                        throw new Exception("Type not found in definition");
                    this.typeDefinition = new TypeDefinition(mainDefinition, type);
                }
                return typeDefinition;
            }
        }

        /// <summary>
        /// Validates a value agianst the TypeDefinition
        /// </summary>
        public bool ValidateValue(object value, IFormatProvider provider)
        {
            // A type with no content, either a typedef without items or a reference that does not
            // resolve, accepts any value.
            if (this.TypeDefinition.TypeContent == null)
                return true;
            switch (this.TypeDefinition.Base.typedef.typename)
            {
                case typename.enumeration:
                    return ValidateEnumerationValue(value, provider);
                case typename.data:
                    return ValidateDataContentValue(value, provider);
            }
            // A typename outside the two handled cases is rejected.
            return false;
        }

        private bool ValidateEnumerationValue(object value, IFormatProvider provider)
        {
            // An enumeration type without enumeration content rejects every value.
            if (this.TypeDefinition.TypeContent.BaseEnumeration == null)
                return false;
            // The caller's value is decoded with the caller's provider. The enum names come from
            // the definition, so they are decoded with the invariant culture. Matching compares
            // the decoded objects, not the raw text.
            object valueAsDatatype = DefinitionUtility.DecodeTypedValue(this.TypeDefinition.Base.typedef.datatype, value, provider);
            foreach (enumValueType enumValue in this.TypeDefinition.TypeContent.BaseEnumeration.value)
            {
                object enumAsDatatype = DefinitionUtility.DecodeTypedValue(this.TypeDefinition.Base.typedef.datatype, enumValue.name, CultureInfo.InvariantCulture);
                if (valueAsDatatype.Equals(enumAsDatatype))
                    return true;
            }
            return false;
        }

        private bool ValidateDataContentValue(object value, IFormatProvider provider)
        {
            // Without data content there are no bounds to check, so the value passes.
            if (this.TypeDefinition.TypeContent.BaseData == null)
                return true;
            // Only int and double get range checks; every other datatype passes.
            switch (this.TypeDefinition.Base.typedef.datatype)
            {
                case datatype.@int:
                    return ValidateIntValue(value, provider);
                case datatype.@double:
                    return ValidateDoubleValue(value, provider);
            }
            return true;
        }

        private bool ValidateIntValue(object value, IFormatProvider provider)
        {
            try
            {
                // The value uses the caller's provider while the bounds use the invariant culture.
                // With minvalue "0" and maxvalue "100", the value "150" fails at the max check.
                // Unparsable or overflowing input reaches the catch and returns false.
                int checkValue = Convert.ToInt32(value, provider);
                if (this.TypeDefinition.TypeContent.BaseData.minvalue != null)
                {
                    int minvalue = Convert.ToInt32(this.TypeDefinition.TypeContent.BaseData.minvalue, CultureInfo.InvariantCulture);
                    if (checkValue < minvalue)
                        return false;
                }
                if (this.TypeDefinition.TypeContent.BaseData.maxvalue != null)
                {
                    int maxvalue = Convert.ToInt32(this.TypeDefinition.TypeContent.BaseData.maxvalue, CultureInfo.InvariantCulture);
                    if (checkValue > maxvalue)
                        return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }

        private bool ValidateDoubleValue(object value, IFormatProvider provider)
        {
            try
            {
                // This works like the int check. With minvalue "0.5", the value 0.25 fails, and
                // text that cannot convert is rejected through the catch.
                double checkValue = Convert.ToDouble(value, provider);
                if (this.TypeDefinition.TypeContent.BaseData.minvalue != null)
                {
                    double minvalue = Convert.ToDouble(this.TypeDefinition.TypeContent.BaseData.minvalue, CultureInfo.InvariantCulture);
                    if (checkValue < minvalue)
                        return false;
                }
                if (this.TypeDefinition.TypeContent.BaseData.maxvalue != null)
                {
                    double maxvalue = Convert.ToDouble(this.TypeDefinition.TypeContent.BaseData.maxvalue, CultureInfo.InvariantCulture);
                    if (checkValue > maxvalue)
                        return false;
                }
            }
            catch
            {
                return false;
            }
            return true;
        }
    }

}
