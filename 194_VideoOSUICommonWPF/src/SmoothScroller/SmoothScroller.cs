using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace VideoOS.UI.Common.WPF.SmoothScroller
{
    /// <summary>
    /// Shows a long row of items side by side, one item renderer (of ItemRendererType, with the item as its data context)
    /// a slot of ItemSize, and scrolls them smoothly: StartScroll moves at a speed of slots a second (negative to the left)
    /// until StopScroll, ScrollSlices moves a number of slots in the time given. The items of the slots in view, and of
    /// BufferedSlices slots on each side, are asked for through GetItemsEvent as the view moves.
    /// </summary>
    public class SmoothScroller : Canvas
    {
        private readonly DispatcherTimer _timer = new DispatcherTimer();
        private readonly List<FrameworkElement> _renderers = new List<FrameworkElement>();
        private int _minIndex = int.MinValue;
        private int _maxIndex = int.MaxValue;
        private double _position;
        private double _speed;
        private double _target = double.NaN;
        private int _firstItemIndex;
        private object[] _items = new object[0];
        private object _firstVisibleItem;
        private object _lastVisibleItem;
        private Size _itemSize = new Size(100, 100);

        public event GetItemsEventHandler GetItemsEvent;

        public event EventHandler<ItemEventArgs> ItemMouseClickEvent;

        public event EventHandler<ItemEventArgs> FirstVisibleItemChangedEvent;

        public event EventHandler<ItemEventArgs> LastVisibleItemChangedEvent;

        public event EventHandler<ItemEventArgs> MouseOverItemChangedEvent;

        public SmoothScroller()
        {
            ClipToBounds = true;
            ScrollFPS = 30;
            BufferedSlices = 2;
            _timer.Tick += Timer_Tick;
            SizeChanged += (sender, e) => Refresh(true);
        }

        /// <summary>
        /// The type of the element that shows an item; the item is its data context.
        /// </summary>
        public Type ItemRendererType { get; set; }

        public double ScrollFPS { get; set; }

        /// <summary>
        /// The slots on each side of the view whose items are asked for before they come into view.
        /// </summary>
        public int BufferedSlices { get; set; }

        public Size ItemSize
        {
            get { return _itemSize; }
            set
            {
                _itemSize = value;
                Refresh(true);
            }
        }

        /// <summary>
        /// The first index that the view can scroll to.
        /// </summary>
        public int MinIndex
        {
            get { return _minIndex; }
            set
            {
                _minIndex = value;
                Refresh(true);
            }
        }

        /// <summary>
        /// The last index that the view can scroll to.
        /// </summary>
        public int MaxIndex
        {
            get { return _maxIndex; }
            set
            {
                _maxIndex = value;
                Refresh(true);
            }
        }

        /// <summary>
        /// The item under the mouse, or null.
        /// </summary>
        public object MouseOverItem { get; private set; }

        /// <summary>
        /// Sets the indexes that the view can scroll between and shows the first of them.
        /// </summary>
        public void Initialize(int minIndex, int maxIndex)
        {
            StopScroll();
            _minIndex = minIndex;
            _maxIndex = maxIndex;
            _position = Math.Max(minIndex, Math.Min(maxIndex, 0));
            Refresh(true);
        }

        public void StartScroll(double slicesPerSecond)
        {
            _target = double.NaN;
            _speed = slicesPerSecond;
            StartTimer();
        }

        public void StopScroll()
        {
            _speed = 0;
            _target = double.NaN;
            _timer.Stop();
        }

        public void ScrollSlices(int slices, TimeSpan duration)
        {
            _target = Clamp(Math.Round(_position) + slices);
            _speed = (_target - _position) / Math.Max(duration.TotalSeconds, 0.001);
            StartTimer();
        }

        /// <summary>
        /// Scrolls a number of whole views (negative to the left) in the time given.
        /// </summary>
        public void ScrollPages(int pages, TimeSpan duration)
        {
            ScrollSlices(pages * Math.Max(VisibleSlices - 1, 1), duration);
        }

        /// <summary>
        /// Scrolls the item, if it is loaded, just into view in the time given.
        /// </summary>
        public void ScrollToVisible(object item, TimeSpan duration)
        {
            var index = Array.IndexOf(_items, item);
            if (index < 0)
            {
                return;
            }
            index += _firstItemIndex;
            var first = (int)Math.Ceiling(_position);
            var last = (int)Math.Floor(_position + ActualWidth / Math.Max(_itemSize.Width, 1)) - 1;
            if (index < first)
            {
                ScrollSlices(index - (int)Math.Round(_position), duration);
            }
            else if (index > last)
            {
                ScrollSlices(index - last, duration);
            }
        }

        /// <summary>
        /// The bounds of the item's slot in the view, or Rect.Empty when the item is not loaded.
        /// </summary>
        public Rect GetItemBounds(object item)
        {
            var index = Array.IndexOf(_items, item);
            return index < 0 ? Rect.Empty : new Rect(new Point((_firstItemIndex + index - _position) * _itemSize.Width, 0), _itemSize);
        }

        /// <summary>
        /// Stops scrolling and lets go of the items.
        /// </summary>
        public void Close()
        {
            StopScroll();
            _items = new object[0];
            _firstVisibleItem = _lastVisibleItem = null;
            SetMouseOverItem(null);
            CreateRenderers();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            SetMouseOverItem(ItemAt(e.GetPosition(this).X));
        }

        protected override void OnMouseLeave(MouseEventArgs e)
        {
            base.OnMouseLeave(e);
            SetMouseOverItem(null);
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            var item = ItemAt(e.GetPosition(this).X);
            if (item != null)
            {
                ItemMouseClickEvent?.Invoke(this, new ItemEventArgs(item));
            }
        }

        private void StartTimer()
        {
            _timer.Interval = TimeSpan.FromSeconds(1 / Math.Max(ScrollFPS, 1));
            _timer.Start();
        }

        private void Timer_Tick(object sender, EventArgs e)
        {
            var next = Clamp(_position + _speed * _timer.Interval.TotalSeconds);
            if (!double.IsNaN(_target) && (_speed >= 0 ? next >= _target : next <= _target))
            {
                next = _target;
                StopScroll();
            }
            if (next == _position)
            {
                StopScroll();
            }
            _position = next;
            Refresh(false);
        }

        private double Clamp(double position)
        {
            return Math.Max(_minIndex, Math.Min(_maxIndex - Math.Max(VisibleSlices - 1, 0), position));
        }

        private int VisibleSlices => _itemSize.Width > 0 ? (int)Math.Ceiling(ActualWidth / _itemSize.Width) : 0;

        private void Refresh(bool reload)
        {
            var first = (int)Math.Floor(_position);
            var begin = (int)Math.Max(_minIndex, (long)first - BufferedSlices);
            var end = (int)Math.Min(_maxIndex, (long)first + VisibleSlices + BufferedSlices);
            if (reload || begin < _firstItemIndex || end > (long)_firstItemIndex + _items.Length - 1)
            {
                _firstItemIndex = begin;
                _items = end >= begin ? GetItemsEvent?.Invoke(this, new GetItemsEventArgs(begin, end)) ?? new object[0] : new object[0];
                CreateRenderers();
            }
            for (var i = 0; i < _renderers.Count; i++)
            {
                SetLeft(_renderers[i], (_firstItemIndex + i - _position) * _itemSize.Width);
            }
            NotifyVisibleItems();
        }

        private void CreateRenderers()
        {
            Children.Clear();
            _renderers.Clear();
            if (ItemRendererType == null)
            {
                return;
            }
            foreach (var item in _items)
            {
                var renderer = (FrameworkElement)Activator.CreateInstance(ItemRendererType);
                renderer.DataContext = item;
                renderer.Width = _itemSize.Width;
                renderer.Height = _itemSize.Height;
                _renderers.Add(renderer);
                Children.Add(renderer);
            }
        }

        private object ItemAt(double x)
        {
            var index = (int)Math.Floor(_position + x / Math.Max(_itemSize.Width, 1)) - _firstItemIndex;
            return index >= 0 && index < _items.Length ? _items[index] : null;
        }

        private void SetMouseOverItem(object item)
        {
            if (!ReferenceEquals(item, MouseOverItem))
            {
                MouseOverItem = item;
                MouseOverItemChangedEvent?.Invoke(this, new ItemEventArgs(item));
            }
        }

        private void NotifyVisibleItems()
        {
            var first = ItemAt(0);
            if (first != null && !ReferenceEquals(first, _firstVisibleItem))
            {
                _firstVisibleItem = first;
                FirstVisibleItemChangedEvent?.Invoke(this, new ItemEventArgs(first));
            }
            var last = ItemAt(Math.Max(ActualWidth - 1, 0));
            if (last != null && !ReferenceEquals(last, _lastVisibleItem))
            {
                _lastVisibleItem = last;
                LastVisibleItemChangedEvent?.Invoke(this, new ItemEventArgs(last));
            }
        }
    }
}
