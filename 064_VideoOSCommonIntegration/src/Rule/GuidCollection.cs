using System;
using System.Collections.Generic;

namespace VideoOS.Common.Integration.Rule
{
    /// <summary>
    /// A collection of GUID's
    /// </summary>
    [Serializable]
    public class GuidCollection : System.Collections.CollectionBase
    {
        /// <summary>Synchronization object for further development ;)</summary>
        public virtual object SyncRoot
        {
            // The lock object is the inner ArrayList's, so locking on it guards the same storage
            // that List and InnerList use.
            get { return base.InnerList.SyncRoot; }
        }

        /// <summary>indexer</summary>
        public Guid this[int index]
        {
            get { return (Guid)base.List[index]; }
            set { base.List[index] = value; }
        }

        /// <summary>Add an item to the collection</summary>
        public int Add(Guid value)
        {
            // Going through List rather than InnerList runs OnValidate, so values that are not
            // Guid are rejected.
            return base.List.Add(value);
        }

        /// <summary>Add items to the collection</summary>
        public void AddRange(Guid[] values)
        {
            // AddRange writes straight to InnerList, which skips OnValidate and the insert hooks;
            // a null array throws ArgumentNullException.
            base.InnerList.AddRange(values);
        }

        /// <summary>Get index of given item</summary>
        public int IndexOf(Guid value)
        {
            return base.List.IndexOf(value);
        }

        /// <summary>insert an item to the collection</summary>
        public void Insert(int index, Guid value)
        {
            base.List.Insert(index, value);
        }

        /// <summary>Remove the given item from the collection</summary>
        public void Remove(Guid value)
        {
            base.List.Remove(value);
        }

        /// <summary>Check if given item exists</summary>
        public bool Contains(Guid value)
        {
            return base.List.Contains(value);
        }

        /// <summary>Overridden for collection checking</summary>
        protected override void OnValidate(Object value)
        {
            base.OnValidate(value);
            // The exact-type check rejects boxed values of any other type; a null value is already
            // rejected by base.OnValidate.
            if (value.GetType() != typeof(System.Guid))
            {
                throw new ArgumentException("value must be of type Guid.", "value");
            }
        }
    }
}
