using System;
using System.Collections;

namespace VideoOS.Shared.Rule
{
    /// <summary>
    /// Stores the target of an action together with its filters.
    /// </summary>
    [Serializable()]
    public class ActionTarget
    {
        /// <summary>
        /// Type plus two id lists; both lists are created with the instance and exposed read-only,
        /// so callers change their contents, not the references.
        /// </summary>
        private ActionTargetType targetType;
        private GuidCollection targetItems = new GuidCollection();
        private GuidCollection targetGroups = new GuidCollection();

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionTarget">ActionTarget</see> class.
        /// </summary>
        public ActionTarget()
        {
            targetType = ActionTargetType.Unspecified;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActionTarget">ActionTarget</see> class.
        /// </summary>
        /// <param name="targetType">The type of action target.</param>
        public ActionTarget(ActionTargetType targetType)
        {
            this.targetType = targetType;
        }

        /// <summary>
        /// Get or set target type.
        /// </summary>
        public ActionTargetType TargetType
        {
            get { return targetType; }
            set { targetType = value; }
        }

        /// <summary>
        /// List of target items ids. 
        /// </summary>
        public GuidCollection TargetItems
        {
            get { return targetItems; }
        }

        /// <summary>
        /// List of target group ids. 
        /// </summary>
        public GuidCollection TargetGroups
        {
            get { return targetGroups; }
        }
    }

    /// <summary>
    /// Container with <see cref="Guid">Guids</see>.
    /// </summary>
    [Serializable()]
    public class GuidCollection : CollectionBase
    {
        /// <summary>
        /// Object that can be used to synchronise access to this collection.
        /// </summary>
        public virtual object SyncRoot
        {
            // Callers lock on this object when they share the collection between threads; the
            // collection itself takes no lock.
            get { return this.InnerList.SyncRoot; }
        }

        /// <summary>
        /// Get or set the <see cref="Guid">Guid</see> at the specified index.
        /// </summary>
        public Guid this[int index]
        {
            get { return (Guid)this.List[index]; }
            set { this.List[index] = value; }
        }

        /// <summary>
        /// Adds a <see cref="Guid">Guid</see> to the end of the collection.
        /// </summary>
        /// <param name="value">The <see cref="Guid">Guid</see> to be added to the collection.</param>
        /// <returns>The index at which the value has been added.</returns>
        public int Add(Guid value)
        {
            return this.List.Add(value);
        }

        /// <summary>
        /// Adds each item in the Array to the end of the collection.
        /// </summary>
        /// <param name="values">An array of objects to add to the collection.</param>
        public void AddRange(Guid[] values)
        {
            // Writes straight to InnerList, so OnValidate and the other CollectionBase hooks are
            // skipped for these items, unlike Add and Insert.
            this.InnerList.AddRange(values);
        }

        /// <summary>
        /// Returns the zero-based index of the first occurrence in the collection.
        /// </summary>
        /// <param name="value">The object to locate in the collection.</param>
        /// <returns>The zero-based index of the first occurrence of value within the entire collection, if found; otherwise, -1.</returns>
        public int IndexOf(Guid value)
        {
            return this.List.IndexOf(value);
        }

        /// <summary>
        /// Inserts the <see cref="Guid">Guid</see> into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index where value should be inserted.</param>
        /// <param name="value">The <see cref="Guid">Guid</see> to be inserted into the collection.</param>
        public void Insert(int index, Guid value)
        {
            this.List.Insert(index, value);
        }

        /// <summary>
        /// Removes the specified <see cref="Guid">Guid</see> from the collection.
        /// </summary>
        /// <param name="value">The <see cref="Guid">Guid</see> to remove from the collection.</param>
        public void Remove(Guid value)
        {
            this.List.Remove(value);
        }

        /// <summary>
        /// Determines whether the specified <see cref="Guid">Guid</see> is in the collection.
        /// </summary>
        /// <param name="value">The <see cref="Guid">Guid</see> to locate in the collection.</param>
        /// <returns>true if value is found in the collection; otherwise, false.</returns>
        public bool Contains(Guid value)
        {
            return this.List.Contains(value);
        }

        /// <summary>
        /// Ensures that every item in the collection is a 
        /// <see cref="Guid">Guid</see>.
        /// </summary>
        /// <param name="value">An object representing a 
        /// <see cref="Guid">Guid</see>.</param>
        /// <exception cref="ArgumentException">Thrown when the value is 
        /// not a <see cref="Guid">Guid</see>.</exception>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // Exact type check, so boxed Guids are the only accepted value; null is rejected by
            // base.OnValidate.
            if (value.GetType() != typeof(Guid))
            {
                throw new ArgumentException("value must be of type Guid.", "value");
            }
        }
    }

    /// <summary>
    /// Container with <see cref="ActionTarget">ActionTargets</see>.
    /// </summary>
    [Serializable()]
    public class ActionTargetCollection : CollectionBase
    {
        /// <summary>
        /// Object that can be used to synchronise access to this collection.
        /// </summary>
        public virtual object SyncRoot
        {
            get { return this.InnerList.SyncRoot; }
        }

        /// <summary>
        /// Get or set the <see cref="ActionTarget">ActionTarget</see> at the specified index.
        /// </summary>
        public ActionTarget this[int index]
        {
            get { return (ActionTarget)this.List[index]; }
            set { this.List[index] = value; }
        }

        /// <summary>
        /// Adds a <see cref="ActionTarget">ActionTarget</see> to the end of the collection.
        /// </summary>
        /// <param name="value">The <see cref="ActionTarget">ActionTarget</see> to be added to the collection.</param>
        /// <returns>The index at which the value has been added.</returns>
        public int Add(ActionTarget value)
        {
            return this.List.Add(value);
        }

        /// <summary>
        /// Returns the zero-based index of the first occurrence in the collection.
        /// </summary>
        /// <param name="value">The object to locate in the collection.</param>
        /// <returns>The zero-based index of the first occurrence of value within the entire collection, if found; otherwise, -1.</returns>
        public int IndexOf(ActionTarget value)
        {
            return this.List.IndexOf(value);
        }

        /// <summary>
        /// Inserts the <see cref="ActionTarget">ActionTarget</see> into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index where value should be inserted.</param>
        /// <param name="value">The <see cref="ActionTarget">ActionTarget</see> to be inserted into the collection.</param>
        public void Insert(int index, ActionTarget value)
        {
            this.List.Insert(index, value);
        }

        /// <summary>
        /// Removes the specified <see cref="ActionTarget">ActionTarget</see> from the collection.
        /// </summary>
        /// <param name="value">The <see cref="ActionTarget">ActionTarget</see> to remove from the collection.</param>
        public void Remove(ActionTarget value)
        {
            this.List.Remove(value);
        }

        /// <summary>
        /// Determines whether the specified <see cref="ActionTarget">ActionTarget</see> is in the collection.
        /// </summary>
        /// <param name="value">The <see cref="ActionTarget">ActionTarget</see> to locate in the collection.</param>
        /// <returns>true if value is found in the collection; otherwise, false.</returns>
        public bool Contains(ActionTarget value)
        {
            return this.List.Contains(value);
        }

        /// <summary>
        /// Ensures that every item in the collection is a 
        /// <see cref="ActionTarget">ActionTarget</see>.
        /// </summary>
        /// <param name="value">An object representing a 
        /// <see cref="ActionTarget">ActionTarget</see>.</param>
        /// <exception cref="ArgumentException">Thrown when the value is 
        /// not a <see cref="ActionTarget">ActionTarget</see>.</exception>
        protected override void OnValidate(object value)
        {
            base.OnValidate(value);
            // Exact type match, so a subclass of ActionTarget is rejected here even though it
            // would fit the typed indexer.
            if (value.GetType() != typeof(ActionTarget))
            {
                throw new ArgumentException("value must be of type ActionTarget.", "value");
            }
        }
    }
}
