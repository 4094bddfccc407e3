using System;

namespace VideoOS.Shared.Commands
{
    /// <summary>
    /// A collection that stores <see cref='VideoOS.Shared.CommandHandling.Command'/> objects.
    /// </summary>
    [Serializable()]
    public class CommandCollection : System.Collections.CollectionBase
    {
        /// <summary>
        /// For internal use only
        /// </summary>
        public virtual object SyncRoot
        {
            get
            {
                // Locking on this object guards the same inner list that Add, Remove and the
                // indexer work on.
                return this.InnerList.SyncRoot;
            }
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        public VideoOS.Shared.CommandHandling.Command this[int index]
        {
            get
            {
                return ((VideoOS.Shared.CommandHandling.Command)(List[index]));
            }
            set
            {
                List[index] = value;
            }
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        public int Add(VideoOS.Shared.CommandHandling.Command value)
        {
            return List.Add(value);
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        public void AddRange(VideoOS.Shared.CommandHandling.Command[] values)
        {
            // Goes straight to InnerList, so OnValidate is not run for these items and non-Command
            // entries are not rejected here.
            this.InnerList.AddRange(values);
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        public int IndexOf(VideoOS.Shared.CommandHandling.Command value)
        {
            return List.IndexOf(value);
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        public void Insert(int index, VideoOS.Shared.CommandHandling.Command value)
        {
            List.Insert(index, value);
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        public void Remove(VideoOS.Shared.CommandHandling.Command value)
        {
            List.Remove(value);
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        public bool Contains(VideoOS.Shared.CommandHandling.Command value)
        {
            return List.Contains(value);
        }

        /// <summary>
        /// For internal use only
        /// </summary>
        protected override void OnValidate(Object value)
        {
            // Called by CollectionBase before items are stored through List, so only Command
            // objects get in by those paths; null fails the type test and is rejected as well.
            base.OnValidate (value);
            if (! (value is VideoOS.Shared.CommandHandling.Command) )
            {
                throw new ArgumentException("value must be of type Command.", "value");
            }
        }
    }
}
