using System;
using System.Collections.Generic;

namespace VideoOS.UI.Common.WPF.Utils
{
    /// <summary>
    /// The registered instances that are still alive. They are held weakly, so registering keeps no instance alive;
    /// GetInstances returns those not yet collected and forgets the others.
    /// </summary>
    public class LiveInstanceCollection<T> where T : class
    {
        private readonly List<WeakReference<T>> _instances = new List<WeakReference<T>>();

        public void Register(T instance)
        {
            lock (_instances)
            {
                _instances.Add(new WeakReference<T>(instance));
            }
        }

        public IList<T> GetInstances()
        {
            var instances = new List<T>();
            lock (_instances)
            {
                _instances.RemoveAll(reference => !reference.TryGetTarget(out _));
                foreach (var reference in _instances)
                {
                    if (reference.TryGetTarget(out var instance))
                    {
                        instances.Add(instance);
                    }
                }
            }
            return instances;
        }
    }
}
