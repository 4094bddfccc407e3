using System.Collections.Generic;
using System.Threading.Tasks;

namespace System.Collections.Generic {
    /// <summary>
    /// There is a significant difference between the two main types of Enumerators.
    /// If you're just manufacturing the data itself then you don't get much out of making the awaiting the next value asynchronously,
    /// unless the computation takes more time then updating the UI,
    /// in which case it would allow for actual concurrency,
    /// although you could run into issues with keeping data consistent if further UI actions were taken to modify the UI.
    /// </summary>
    public static class DeferredEnumeratorExtension
    {
        public static IEnumerable<T> Deferred<T>(this IEnumerable<T> @this)
        {
            // Enumeration does not start here; each GetEnumerator call makes a new prefetching
            // enumerator over the same source.
            return new DeferredEnumerableCore<T>(@this);
        }

        private class DeferredEnumerableCore<T> : IEnumerable<T>
        {
            private IEnumerable<T> wrappedEnumerable;
            public DeferredEnumerableCore(IEnumerable<T> wrappedEnumerable)
            { this.wrappedEnumerable = wrappedEnumerable; }
            public IEnumerator<T> GetEnumerator()
            { return new DeferredEnumeratorCore<T>(wrappedEnumerable); }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            { return GetEnumerator(); }
        }

        private class DeferredEnumeratorCore<T> : IEnumerator<T>
        {
            private T current;
            private IEnumerator<T> wrappedEnumerator;
            private Task<bool> moveNextTask;

            public DeferredEnumeratorCore(IEnumerable<T> wrappedEnumerable)
            {
                this.wrappedEnumerator = wrappedEnumerable.GetEnumerator();
                // The first MoveNext of the source starts on a background task as soon as the
                // enumerator is built, before the caller asks for any item.
                StartNextTask();
            }

            public T Current
            { get { return current; } }

            public void Dispose()
            {
                // The pending prefetch must finish before the source is disposed, or it could run
                // MoveNext on a disposed enumerator.
                WaitAndDiscard();
                wrappedEnumerator.Dispose();
            }

            Object System.Collections.IEnumerator.Current
            { get { return this.Current; } }

            public bool MoveNext()
            {
                bool moveNextResult = false;
                if (moveNextTask == null)
                { moveNextResult = wrappedEnumerator.MoveNext(); }
                else
                { moveNextResult = moveNextTask.Result; }
                if (moveNextResult)
                {
                    // Current is copied before the next prefetch starts, because that task moves
                    // the source on and would change what the source's Current returns.
                    current = wrappedEnumerator.Current;
                    // Only a true result starts another prefetch; after false the finished task
                    // stays, so further calls keep returning false without touching the source.
                    StartNextTask();
                }
                return moveNextResult;
            }

            public void Reset()
            {
                WaitAndDiscard();
                // With the task cleared, the next MoveNext calls the source directly instead of
                // using a prefetch from before the reset.
                wrappedEnumerator.Reset();
            }

            private void StartNextTask()
            {
                moveNextTask = Task.Factory.StartNew(() => {
                    return wrappedEnumerator.MoveNext();
                });
            }

            private void WaitAndDiscard()
            {
                if (moveNextTask != null)
                {
                    // Wait rethrows a failure from the prefetch, so Dispose and Reset can throw
                    // and then skip the source call after it.
                    moveNextTask.Wait();
                    moveNextTask = null;
                }
            }
        }
    }
}
