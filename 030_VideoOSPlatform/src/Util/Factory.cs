using System;

namespace VideoOS.Platform.Util
{
    /// <summary>
    /// Wraps a delegate as a factory; the delegate is not checked for null until Create runs.
    /// </summary>
    public class Factory<T> : IFactory<T>
    {
        private readonly Func<T> _create;

        public Factory(Func<T> create)
        {
            _create = create;
        }

        public T Create()
        {
            return _create();
        }
    }
}
