using System;
using System.Collections.Generic;
using VideoOS.Administration.WpfControls;

namespace VideoOS.UI.Common.TreeViewTemplates
{
    /// <summary>
    /// A node of a lazily loaded tree: selecting it reports it to the tree's selection tracker,
    /// expanding it hands it to the tree's expand action (which loads its children).
    /// </summary>
    public class BaseTreeItemViewModel : ViewModelBase
    {
        private readonly ITreeItemSelectionTracker<BaseTreeItemViewModel> _itemSelectionTracker;
        private readonly Action<BaseTreeItemViewModel> _expandAction;
        private List<BaseTreeItemViewModel> _children = new List<BaseTreeItemViewModel>();
        private bool _isSelected;
        private bool _isExpanded;

        public BaseTreeItemViewModel(ITreeItemSelectionTracker<BaseTreeItemViewModel> itemSelectionTracker, Guid id, Action<BaseTreeItemViewModel> expandAction)
        {
            _itemSelectionTracker = itemSelectionTracker;
            _expandAction = expandAction;
            Id = id;
        }

        public Guid Id { get; }

        public virtual string Name { get; set; }

        public List<BaseTreeItemViewModel> Children
        {
            get { return _children; }
            set
            {
                _children = value;
                OnPropertyChanged(nameof(Children));
            }
        }

        public void AddChild(BaseTreeItemViewModel child)
        {
            // A new list, so that a tree bound to Children shows the child: a List raises no change itself.
            Children = new List<BaseTreeItemViewModel>(_children) { child };
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (_isSelected == value)
                    return;
                _isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
                if (value)
                    _itemSelectionTracker?.Selection(this);
            }
        }

        public bool IsExpanded
        {
            get { return _isExpanded; }
            set
            {
                if (_isExpanded == value)
                    return;
                _isExpanded = value;
                OnPropertyChanged(nameof(IsExpanded));
                if (value)
                    _expandAction?.Invoke(this);
            }
        }
    }

    /// <summary>
    /// Told of each selection in a tree; hands it on to the reporters subscribed to it.
    /// </summary>
    public class TreeItemSelectionTracker : ITreeItemSelectionTracker<BaseTreeItemViewModel>, IObservable<BaseTreeItemViewModel>
    {
        private readonly List<IObserver<BaseTreeItemViewModel>> _observers = new List<IObserver<BaseTreeItemViewModel>>();

        public void Selection(BaseTreeItemViewModel selectedItem)
        {
            foreach (IObserver<BaseTreeItemViewModel> observer in _observers.ToArray())
            {
                observer.OnNext(selectedItem);
            }
        }

        public IDisposable Subscribe(IObserver<BaseTreeItemViewModel> observer)
        {
            _observers.Add(observer);
            return new Unsubscriber(() => _observers.Remove(observer));
        }

        private sealed class Unsubscriber : IDisposable
        {
            private Action _remove;

            public Unsubscriber(Action remove)
            {
                _remove = remove;
            }

            public void Dispose()
            {
                _remove?.Invoke();
                _remove = null;
            }
        }
    }

    /// <summary>
    /// Receives a tree's selections and calls its action with each selected node.
    /// </summary>
    public class TreeItemSelectionReporter : IObserver<BaseTreeItemViewModel>
    {
        private readonly Action<BaseTreeItemViewModel> _selectionAction;

        public TreeItemSelectionReporter(string name, Action<BaseTreeItemViewModel> selectionAction)
        {
            Name = name;
            _selectionAction = selectionAction;
        }

        public string Name { get; }

        public void OnNext(BaseTreeItemViewModel value)
        {
            _selectionAction?.Invoke(value);
        }

        public void OnError(Exception error)
        {
        }

        public void OnCompleted()
        {
        }
    }
}
