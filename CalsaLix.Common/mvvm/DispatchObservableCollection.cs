using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Threading;

namespace CalsaLix.Common.MVVM
{
    /// <summary>
    /// A copy of a source collection that may change on another thread. Every change of the
    /// source posts a snapshot to the dispatcher of the thread that made this collection, where the
    /// copy is brought in line, so its own changes are raised on that (UI) thread.
    /// </summary>
    public class DispatchObservableCollection<T> : ObservableCollection<T>
    {
        private readonly ObservableCollection<T> _source;
        private readonly Dispatcher _dispatcher;

        public DispatchObservableCollection(ObservableCollection<T> source)
        {
            _source = source;
            _dispatcher = Dispatcher.CurrentDispatcher;

            _source.CollectionChanged += Source_CollectionChanged;
            // Read by index: the source may grow meanwhile, and any change after subscribing is
            // posted again as a snapshot.
            for (int i = 0; i < _source.Count; i++)
            {
                Add(_source[i]);
            }
        }

        private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Raised on the thread that changed the source, so the snapshot is consistent.
            T[] snapshot = _source.ToArray();
            _dispatcher.BeginInvoke(new Action(() => Synchronize(snapshot)));
        }

        private void Synchronize(T[] snapshot)
        {
            bool isPrefix = Count <= snapshot.Length;
            for (int i = 0; isPrefix && i < Count; i++)
            {
                isPrefix = Equals(this[i], snapshot[i]);
            }

            if (!isPrefix)
            {
                Clear();
            }
            for (int i = Count; i < snapshot.Length; i++)
            {
                Add(snapshot[i]);
            }
        }
    }
}
