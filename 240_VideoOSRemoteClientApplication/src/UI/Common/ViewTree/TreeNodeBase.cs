using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.UI.Common.WPF.Utils.MvvmHelpers;
using VideoOS.Platform.UI.Controls;
using VideoOS.Utilities.Validation;

namespace VideoOS.RemoteClient.Application.UI.Common.ViewTree
{
    /// <summary>
    /// Base class for tree view nodes.
    /// </summary>
    public abstract class TreeNodeBase : ViewModelBase, IComparable<TreeNodeBase>
    {
        /// <summary>
        /// Sibling order by node type, earliest listed first. Types not listed get index -1, so
        /// they all sort before every listed type and tie with each other on type.
        /// </summary>
        private static readonly IList<Type> _nodeTypeOrder = new List<Type>
        {
            typeof(ViewGroupNode),
            typeof(GroupNode),
            typeof(SmartWallNode),
            typeof(SmartWallMonitorNode),
            typeof(ViewNode),
            typeof(SmartWallGroupNode),
        };

        private readonly ITreeNodeFactory _nodeFactory;
        private readonly TreeViewModel _parentTree;
        private readonly object _header;

        private IList<TreeNodeBase> _children;
        private bool _isExpanded;
        private Task _childrenLoaded;
        private VideoOSIconSourceBase _iconSource;
        private string _iconResourceKey;
        private bool _isSelected;
        private bool _isSelectable;

        /// <summary>
        /// Accepts the visitor.
        /// </summary>
        /// <param name="visitor"></param>
        /// <returns></returns>
        public abstract Task Accept(ViewTreeVisitorBase visitor);

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeNodeBase"/> class.
        /// </summary>
        /// <param name="parentTree">The parent tree.</param>
        /// <param name="factory">The node factory (used for lazy loading of nodes on expansion).</param>
        /// <param name="header">The node header (displayed in the tree view).</param>
        /// <param name="canHaveChildren">If true, places a dummy node to act as an expansion handle in the tree view.</param>
        protected TreeNodeBase(TreeViewModel parentTree, ITreeNodeFactory factory, object header, bool canHaveChildren)
        {
            _parentTree = parentTree;
            _nodeFactory = factory;
            _header = header;

            if (canHaveChildren)
            {
                // The placeholder gives a node an expand handle before its real children exist. It
                // is replaced when the children load. If the factory returns null, Children stays
                // null until then.
                TreeNodeBase placeholder = NodeFactory.CreatePlaceholderNode(ParentTree);
                if (placeholder != null)
                {
                    _children = new List<TreeNodeBase>(new[] { placeholder });
                }
            }
        }

        /// <summary>
        /// Gets the node factory.
        /// </summary>
        public ITreeNodeFactory NodeFactory
        {
            get { return _nodeFactory; }
        }

        /// <summary>
        /// Gets the parent tree view.
        /// </summary>
        public TreeViewModel ParentTree
        {
            get { return _parentTree; }
        }

        /// <summary>
        /// Gets the node header (displayed in the tree view).
        /// </summary>
        public object Header
        {
            get { return _header; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this node is expanded.
        /// </summary>
        /// <value>
        /// <c>true</c> if this node is expanded; otherwise, <c>false</c>.
        /// </value>
        public bool IsExpanded
        {
            get { return _isExpanded; }

            set
            {
                // SetProperty returns true on collapse as well as expand, but only the first call
                // actually loads; later calls reuse the stored task.
                if (SetProperty(ref _isExpanded, value))
                {
                    // GetAwaiter() does not wait, so the setter returns at once and the load runs
                    // on its own.
                    EnsureChildrenLoadedAsync().GetAwaiter();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this node is selected.
        /// </summary>
        /// <value>
        /// <c>true</c> if this node is selected; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                // Reporting to the tree only on a real change stops the loop. The tree sets
                // IsSelected back to the same value, and SetProperty then reports no change.
                if (SetProperty(ref _isSelected, value))
                {
                    ParentTree.NotifyIsSelectedChanged(this);
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether this node is selectable.
        /// </summary>
        /// <value>
        /// <c>true</c> if this node is selectable; otherwise, <c>false</c>.
        /// </value>
        public bool IsSelectable
        {
            get => _isSelectable;
            set => SetProperty(ref _isSelectable, value);
        }

        /// <summary>
        /// Gets or sets the resource key that refers to the node icon.
        /// </summary>
        public string IconResourceKey
        {
            get { return _iconResourceKey; }
            set { SetProperty(ref _iconResourceKey, value); }
        }

        /// <summary>
        /// Gets or sets the new VideoOSIconSourceControl
        /// </summary>
        public VideoOSIconSourceBase IconSource
        {
            get { return _iconSource; }
            set { SetProperty(ref _iconSource, value); }
        }

        /// <summary>
        /// Gets or sets the child nodes.
        /// </summary>
        /// <value>
        /// The child nodes.
        /// </value>
        public IList<TreeNodeBase> Children
        {
            get { return _children; }
            // Raising change here lets the view swap the placeholder list for the loaded list.
            // Always replaced as a whole, never edited in place.
            private set { SetProperty(ref _children, value); }
        }

        /// <summary>
        /// Compares the current object with another object of the same type.
        /// </summary>
        /// <param name="other">An object to compare with this object.</param>
        /// <returns>
        /// A value that indicates the relative order of the objects being compared. The return value has the following meanings: Value Meaning Less than zero This object is less than the <paramref name="other" /> parameter.Zero This object is equal to <paramref name="other" />. Greater than zero This object is greater than <paramref name="other" />.
        /// </returns>
        public int CompareTo(TreeNodeBase other)
        {
            // Comes before the null check, so comparing a node with itself never throws.
            if (ReferenceEquals(this, other))
            {
                return 0;
            }

            if ((object)other == null)
            {
                throw new ArgumentNullException(nameof(other));
            }

            // Compare the node types.
            int nodeTypeIndex = _nodeTypeOrder.IndexOf(GetType());
            int otherNodeTypeIndex = _nodeTypeOrder.IndexOf(other.GetType());
            // Example: a ViewGroupNode (index 0) sorts before a GroupNode (index 1), whatever
            // their headers.
            int compare = nodeTypeIndex.CompareTo(otherNodeTypeIndex);
            if (compare == 0)
            {
                // Defer type comparison to subclasses, which may be itemized or grouped differently (by priority or type, for instance).

                if (GetType().IsAssignableFrom(other.GetType()))
                {
                    compare = CompareToOverride(other);
                }
                else if (other.GetType().IsAssignableFrom(GetType()))
                {
                    // Called from the other side and negated, so the more derived type still does
                    // the comparing.
                    compare = -other.CompareToOverride(this);
                }
            }

            // Culture-aware, case-insensitive tiebreak. Example: "cam" and "Cam" compare equal
            // here.
            if (compare == 0)
            {
                // Order by header, using case-insensitive comparison.
                compare = string.Compare(Header.ToString(), other.Header.ToString(), StringComparison.CurrentCultureIgnoreCase);
            }

            return compare;
        }

        /// <summary>
        /// Implements the operator ==.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static bool operator ==(TreeNodeBase first, TreeNodeBase second)
        {
            if (ReferenceEquals(first, second))
            {
                return true;
            }

            if ((object)first == null || (object)second == null)
            {
                return false;
            }

            // Equality follows CompareTo, so two separate nodes of the same type whose comparison
            // ends at zero are ==.
            return first.CompareTo(second) == 0;
        }

        /// <summary>
        /// Implements the operator !=.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static bool operator !=(TreeNodeBase first, TreeNodeBase second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Implements the operator &lt;.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static bool operator <(TreeNodeBase first, TreeNodeBase second)
        {
            // Unlike ==, the ordering operators accept no null operand.
            first.NullCheck();
            second.NullCheck();

            return first.CompareTo(second) < 0;
        }

        /// <summary>
        /// Implements the operator &gt;.
        /// </summary>
        /// <param name="first">The first.</param>
        /// <param name="second">The second.</param>
        /// <returns>
        /// The result of the operator.
        /// </returns>
        public static bool operator >(TreeNodeBase first, TreeNodeBase second)
        {
            first.NullCheck();
            second.NullCheck();

            return first.CompareTo(second) > 0;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            TreeNodeBase other = obj as TreeNodeBase;
            // Same rule as ==: equal when the sort comparison gives zero, not when it is the same
            // instance.
            return other != null && CompareTo(other) == 0;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.
        /// </returns>
        public override int GetHashCode()
        {
            return Header.GetHashCode();
        }

        /// <summary>
        /// Ensures that the children of this node are loaded.
        /// </summary>
        /// <returns></returns>
        public async Task EnsureChildrenLoadedAsync()
        {
            // The task is stored before the first await. Calls arriving while the load is running
            // see it as non-null and await the same load instead of starting another.
            if (_childrenLoaded == null)
            {
                // We need to load children. Use a task completion source to make sure only one load is going on at the same time.
                TaskCompletionSource<Object> tcs = new TaskCompletionSource<object>();
                _childrenLoaded = tcs.Task;

                try
                {
                    // Compile list of children and sort them.
                    var children = LoadChildrenOverride();
                    // Started before the await, so an asynchronous override is already running while
                    // the synchronous part is set up.
                    var childrenAsync = LoadChildrenAsyncOverride();

                    // OfType drops null entries, so factory methods that return null add no child.
                    // OrderBy uses CompareTo and is stable, so ties keep their load order.
                    IOrderedEnumerable<TreeNodeBase> orderedChildren =
                        ((IEnumerable<TreeNodeBase>)children.Concat(await childrenAsync))
                            .OfType<TreeNodeBase>()
                            .OrderBy(x => x);

                    // Set children
                    Children = new List<TreeNodeBase>(orderedChildren);

                    // We are done - and have set the result in the task completion source.
                    tcs.SetResult(null);
                }
                catch (Exception ex)
                {
                    // Allow a later call to load again, and release any concurrent waiters.
                    _childrenLoaded = null;
                    tcs.SetException(ex);
                    throw;
                }
            }

            // Wait for results - either from the above load, or from a concurrent load that finishes before this Task.
            await _childrenLoaded;
        }

        /// <summary>
        /// Loads the children in a asynchronous manner. This makes it possible to query the Image server asynchronously. Default implementation simply returns an empty array.
        /// </summary>
        /// <returns></returns>
        protected virtual System.Threading.Tasks.Task<TreeNodeBase[]> LoadChildrenAsyncOverride()
        {
            // The default adds no asynchronous children.
            return Task.FromResult(new TreeNodeBase[0]);
        }

        /// <summary>
        /// Loads the children in a synchronous manner.
        /// </summary>
        /// <returns></returns>
        protected virtual IEnumerable<TreeNodeBase> LoadChildrenOverride()
        {
            // yield break makes sure this returns an empty enumerable.
            yield break;
        }

        /// <summary>
        /// Compares to override.
        /// </summary>
        /// <param name="other">The other.</param>
        /// <returns></returns>
        /// <remarks>Subclasses can override this method to provide more specialized comparisons. This method will only be called if the subclass and the other object are of the same type.</remarks>
        protected virtual int CompareToOverride(TreeNodeBase other)
        {
            // The default rule is the same as the header tiebreak in CompareTo, so subclasses that
            // don't override are ordered by header alone.
            return string.Compare(Header.ToString(), other.Header.ToString(), StringComparison.CurrentCultureIgnoreCase);
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return Header.ToString();
        }
    }
}
