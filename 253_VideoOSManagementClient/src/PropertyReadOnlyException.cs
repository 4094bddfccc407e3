using System;
using VideoOS.Management.Client.Properties;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// The class that is thrown when an user attempt to modify an read only property.
    /// </summary>
    public class PropertyReadOnlyException : VmoException
    {
        ///<summary>
        ///Initializes a new instance of the <see cref="T:VideoOS.Management.Client.PropertyReadOnlyException"></see> class with a specified error message.
        ///</summary>
        ///
        ///<param name="propertyName">The name of the read only property.</param>
        public PropertyReadOnlyException(string propertyName) : base(string.Format(Resources.PropertyReadOnlyException, propertyName))
        { }

        ///<summary>
        ///Initializes a new instance of the <see cref="T:VideoOS.Management.Client.PropertyReadOnlyException"></see> class with a specified error message.
        ///</summary>
        ///
        ///<param name="propertyName">The name of the read only property.</param>
        ///<param name="innerException">The exception that is the cause of the current exception, or a null reference (Nothing in Visual Basic) if no inner exception is specified.</param>
        public PropertyReadOnlyException(string propertyName, Exception innerException) : base(string.Format(Resources.PropertyReadOnlyException, propertyName), innerException)
        { }
    }
}
