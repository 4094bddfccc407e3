using VideoOS.Management.Client.Proxy;
using System;

namespace VideoOS.Management.Client
{
    /// <summary>
    /// Represents thet collection of reports for a Management Server
    /// </summary>
    public class ReportCollection : NamedVmoObjectCollectionBase<Report>
    {
        /// <summary>
        /// Gets the parent management server that this collection belongs to
        /// </summary>
        public ManagementServer Parent
        {
            // Returns null when the parent is a ReportGroup rather than a ManagementServer,
            // because of the "as" cast.
            get { return ParentInstance as ManagementServer; }
        }

        /// <summary>
        /// Gets the report at the specified index
        /// </summary>
        /// <param name="index">index</param>
        /// <returns>the report at the specified index</returns>
        public Report this[int index]
        {
            get { return GetObjectByIndex(index); }
        }

        /// <summary>
        /// Gets the report with the specified name
        /// </summary>
        /// <param name="name">Report name</param>
        /// <returns>The report with the specified name</returns>
        public Report this[string name]
        {
            get
            {
                // Null is rejected, but an empty name is still looked up. Note that the text
                // passed in is used as the parameter name.
                if (name == null)
                    throw new ArgumentNullException("name cannot be null");

                return GetObjectByKey(new NamedObjectKey(name));
            }
        }

        internal ReportCollection(VmoObject parentInstance)
            : base(parentInstance)
        {
        }


        protected override VmoObject GetVmoObjectInstance(ObjectKeyBase key, VmoObjectState state)
        {
            return new Report(this, key, state);
        }

        protected override Type GetCollectionElementType()
        {
            return typeof(Report);
        }

        protected override IDataContract[] GetDataContractObjects()
        {
            // The collection has no server query of its own, so loading through this path always
            // throws.
            throw new NotSupportedException();
        }
    }
}
