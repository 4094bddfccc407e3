namespace VideoOS.Common.Definition.Schema
{
    public partial class definition
    {
        /// <summary>
        /// Returns the type definition of the first type with a specific reference Id that holds one,
        /// or null. A type that names only a reference id takes its content from there.
        /// </summary>
        public typedefType FindTypeByReferenceId(string referenceId)
        {
            foreach (typeType type in types)
            {
                if (type.typedef != null && System.String.Compare(referenceId, type.referenceid, true) == 0)
                    return type.typedef;
            }
            return null;
        }
    }
}
