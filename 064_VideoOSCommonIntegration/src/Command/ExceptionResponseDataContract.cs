/*
 * Carries an exception response across a data-contract boundary. The constructor copies the
 * exception into a serializable ExceptionDetail, records the name of the assembly that defines its
 * type, and copies the token. IsTypeOrSubclassOf later rebuilds the Type from those two strings to
 * test it against a given type. Accept and AcceptAsync hand the object to the matching visitor
 * overload.
 */
using System;
using System.Globalization;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading.Tasks;
using VideoOS.Common.Integration;

namespace VideoOS.Common.Integration.Command
{
    [DataContract]
    public sealed class ExceptionResponseDataContract : CommonResponseBase
    {
        [DataMember]
        public ExceptionDetail Exception { get; set; }

        [DataMember]
        public string ExceptionAssemblyName { get; set; }

        public ExceptionResponseDataContract()
        {
        }

        public ExceptionResponseDataContract(ExceptionResponse exceptionResponse)
        {
            if (exceptionResponse == null)
            {
                throw new ArgumentNullException(nameof(exceptionResponse));
            }
            Exception = new ExceptionDetail(exceptionResponse.Exception);
            // ExceptionDetail holds only the type's full name, so the assembly name is stored too.
            // Without it, Type.GetType below searches only the calling assembly and the core
            // library.
            ExceptionAssemblyName = exceptionResponse.Exception.GetType().Assembly.GetName().Name;
            base.Token = exceptionResponse.Token;
        }

        public bool IsTypeOrSubclassOf(Type exceptionType)
        {
            try
            {
                Type left = Type.GetType(Exception.Type + ", " + ExceptionAssemblyName);
                return exceptionType == left || left.IsSubclassOf(exceptionType);
            }
            catch
            {
                // Reached when Type.GetType throws, or when it returns null for a name it cannot
                // resolve and left.IsSubclassOf then dereferences null.
                return false;
            }
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0} ({1})", GetType().Name, Exception.ToString());
        }

        public override void Accept(ICommonResponseVisitor visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }
            visitor.Visit(this);
        }

        public override async Task AcceptAsync(ICommonResponseVisitorAsync visitor)
        {
            if (visitor == null)
            {
                throw new ArgumentNullException(nameof(visitor));
            }
            await visitor.Visit(this);
        }
    }
}
