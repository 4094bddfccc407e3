using VideoOS.Common.Definition.Schema;

namespace VideoOS.Common.Definition
{
    /// <summary>
    /// Exposes a type definition
    /// </summary>
    public class TypeDefinition
    {
        private MainDefinition mainDefinition;
        private typeType type;
        private TypeContent typeContent;

        internal TypeDefinition(MainDefinition mainDefinition, typeType type)
        {
            this.mainDefinition = mainDefinition;
            this.type = type;
            typeContent = null;
        }

        /// <summary>
        /// Returns the schema typeType object which TypeDefinition exposes
        /// </summary>
        public typeType Base
        {
            get { return type; }
        }

        /// <summary>
        /// Returns the data type of the type definition
        /// </summary>
        public datatype DataType
        {
            get { return type.typedef.datatype; }
        }

        /// <summary>
        /// Returns the reference id of the type
        /// </summary>
        public System.Guid ReferenceId
        {
            get { return new System.Guid(type.referenceid); }
        }

        /// <summary>
        /// Returns the display name of the type in the language of the user
        /// </summary>
        public string DisplayNameResolved
        {
            get { return type.displayname.Resolve(); }
        }

        /// <summary>
        /// Returns the TypeContent
        /// </summary>
        public TypeContent TypeContent
        {
            get
            {
                // The whole getter runs under the lock. This includes a failed lookup, which is
                // tried again on every call while typeContent stays null.
                lock (this)
                {
                    if (this.typeContent == null)
                    {
                        // An inline typedef wins. The referenceid is used only when typedef is
                        // missing. A typedef with no Items gives null content, not an error.
                        if (type.typedef != null)
                        {
                            if (type.typedef.Items != null)
                                this.typeContent = new TypeContent(type.typedef);
                        }
                        else if (type.referenceid != null)
                        {
                            typedefType typedef = mainDefinition.Base.FindTypeByReferenceId(type.referenceid);
                            if (typedef != null)
                            {
                                // not a disposable object
                                if (typedef.Items != null)
                                    this.typeContent = new TypeContent(typedef);
                            }
                        }
                    }
                    // Null here tells callers such as ValidateValue that there is no content, and
                    // they accept any value.
                    if (this.typeContent == null)
                        return null;
                    return this.typeContent;
                }
            }
        }
    }

}
