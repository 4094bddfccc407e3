using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace VideoOS.Platform.Util.Collections
{
    /// <summary>
    /// An event whose handlers are held by weak references to their targets: a handler whose target
    /// has been collected is dropped. The constructor's action hooks the raising method onto the
    /// source event.
    /// </summary>
    public class WeakEvent<T>
    {
        private readonly List<KeyValuePair<WeakReference, MethodInfo>> _handlers = new List<KeyValuePair<WeakReference, MethodInfo>>();

        public WeakEvent(Action<EventHandler<T>> subscribe)
        {
            subscribe(Raise);
        }

        public void Add(object target, MethodInfo method)
        {
            lock (_handlers)
            {
                _handlers.Add(new KeyValuePair<WeakReference, MethodInfo>(target == null ? null : new WeakReference(target), method));
            }
        }

        public void Remove(object target, MethodInfo method)
        {
            lock (_handlers)
            {
                int index = _handlers.FindIndex(h => h.Value == method && (h.Key == null ? target == null : h.Key.Target == target));
                if (index >= 0)
                {
                    _handlers.RemoveAt(index);
                }
            }
        }

        private void Raise(object sender, T e)
        {
            List<KeyValuePair<WeakReference, MethodInfo>> handlers;
            lock (_handlers)
            {
                _handlers.RemoveAll(h => h.Key != null && !h.Key.IsAlive);
                handlers = _handlers.ToList();
            }

            foreach (var handler in handlers)
            {
                object target = handler.Key?.Target;
                if (handler.Key == null || target != null)
                {
                    handler.Value.Invoke(target, new object[] { sender, e });
                }
            }
        }
    }
}
