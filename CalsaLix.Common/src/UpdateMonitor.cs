using System;

namespace CalsaLix.Common
{
    /// <summary>
    /// Re-entrancy guard: IsUpdating is true while any object returned by Update() is not yet
    /// disposed. Nested updates are counted.
    /// </summary>
    public class UpdateMonitor
    {
        private int _count;

        public UpdateMonitor()
        {
        }

        public bool IsUpdating
        {
            get { return _count > 0; }
        }

        public IDisposable Update()
        {
            _count++;
            return new UpdateScope(this);
        }

        private class UpdateScope : IDisposable
        {
            private UpdateMonitor _monitor;

            public UpdateScope(UpdateMonitor monitor)
            {
                _monitor = monitor;
            }

            public void Dispose()
            {
                if (_monitor != null)
                {
                    _monitor._count--;
                    _monitor = null;
                }
            }
        }
    }
}
