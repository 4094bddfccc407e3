using System;

namespace VideoOS.GisMapSharedData.DataContracts.Attributes
{
    /// <summary>
    /// This attribute is used to identify a class that needs this treatment:
    /// This class does not have any additional interface requirements nor base class requirements.
    /// Some other client writers have added properties to an extended version of a class that will never reach a certain downlevel server.
    /// Attribute should only be used as class decoration.
    /// The code is relying on this attribute's Name to be unique in a given solution
    /// Inheriting from a class with this attribute will not give the subclass this attribute 
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ClassDataPropertyAttribute : Attribute
    {
        /// <summary>
        /// Set once by the constructor and never changed afterwards. Null is accepted as it stands,
        /// so Name may be null.
        /// </summary>
        private string _name = null;

        /// <summary>
        /// This attribute is used to identify a class that does not behave as expected:
        /// The unknown types are hidden by the class containing the same data, so it will be serialized under a different name.
        /// Attribute should only be used as class decoration
        /// </summary>
        /// <param name="name">Replace this class with a class with this name </param>
        public ClassDataPropertyAttribute(string name)
        {
            // No validation is done here; the text above requires the name to be unique across the
            // solution, and that rule is not enforced.
            _name = name;
        }

        /// <summary>
        /// The name to use
        /// </summary>
        public string Name
        {
            get { return _name; }
        }
    }
}
