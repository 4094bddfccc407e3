using System;
using System.Runtime.Serialization;

namespace VideoOS.Management.Server
{
    /// <summary>
    /// Exception thrown when a DRARIVEL Object wasn't found in the database.
    /// </summary>
    [Serializable]
    public class DRARIVELObjectNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// Internal error id for SQL component.
        /// </summary>
        public const int SqlErrorCode = 60470;

        /// <summary>
        /// Error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DRARIVELObjectNotFoundException()
            : base(Properties.VmoResources.VMO60470)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DRARIVELObjectNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DRARIVELObjectNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor 
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DRARIVELObjectNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Exception thrown when a DRARIVEL Action wasn't found in the database.
    /// </summary>
    [Serializable]
    public class DRARIVELActionNotFoundException : AdministrationSubsystemException
    {
        /// <summary>
        /// Internal error id for SQL component.
        /// </summary>
        public const int SqlErrorCode = 60471;

        /// <summary>
        /// Error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return SqlErrorCode; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DRARIVELActionNotFoundException()
            : base(Properties.VmoResources.VMO60471)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DRARIVELActionNotFoundException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DRARIVELActionNotFoundException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor 
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DRARIVELActionNotFoundException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }

    /// <summary>
    /// Exception thrown when the description text of a DRARIVEL Action is not valid.
    /// </summary>
    [Serializable]
    public class DRARIVELActionDescriptionTextNotValidException : AdministrationSubsystemException
    {
        /// <summary>
        /// Error code.
        /// </summary>
        protected override int ErrorCodeDefault
        {
            get { return 60472; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DRARIVELActionDescriptionTextNotValidException()
            : base(Properties.VmoResources.VMO60472)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DRARIVELActionDescriptionTextNotValidException(string message)
            : base(message)
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public DRARIVELActionDescriptionTextNotValidException(string message, Exception inner)
            : base(message, inner)
        {
        }

        /// <summary>
        /// Serialization constructor 
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected DRARIVELActionDescriptionTextNotValidException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
