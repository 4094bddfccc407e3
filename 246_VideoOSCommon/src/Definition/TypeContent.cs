using VideoOS.Common.Definition.Schema;

namespace VideoOS.Common.Definition
{
    /// <summary>
    /// Exposes the content of a type definition: its enumeration or its data limits.
    /// </summary>
    public class TypeContent
    {
        private typedefType typedef;

        /// <summary>
        /// Initializes a new instance of the <see cref="TypeContent"/> class.
        /// </summary>
        /// <param name="typedef">The type definition whose content is exposed.</param>
        public TypeContent(typedefType typedef)
        {
            this.typedef = typedef;
        }

        /// <summary>
        /// Returns the enumeration content, or null when the type definition holds none.
        /// </summary>
        public enumerationType BaseEnumeration
        {
            get { return Find<enumerationType>(); }
        }

        /// <summary>
        /// Returns the data content, or null when the type definition holds none.
        /// </summary>
        public datacontentType BaseData
        {
            get { return Find<datacontentType>(); }
        }

        private T Find<T>() where T : typedefcontentType
        {
            foreach (typedefcontentType item in typedef.Items)
            {
                T content = item as T;
                if (content != null)
                    return content;
            }
            return null;
        }
    }
}
