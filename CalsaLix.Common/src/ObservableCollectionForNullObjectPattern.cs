/*
 * Mirrors a source collection behind one fixed leading entry, the null object, so a list can offer
 * "none" beside the real items. The constructor copies the source and then subscribes to its
 * CollectionChanged. Each later source change is replayed here with every index shifted up by one,
 * and a Reset rebuilds the whole list.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace CalsaLix.Common
{
    /// <summary>
    /// The null object first, then the items of the source, kept in step with the source; a
    /// list that offers "none" among the real choices.
    /// </summary>
    public class ObservableCollectionForNullObjectPattern<T> : ObservableCollection<T>
    {
        private readonly ObservableCollection<T> _source;
        private readonly T _nullObject;

        public ObservableCollectionForNullObjectPattern(ObservableCollection<T> source, T nullObject)
        {
            _source = source;
            _nullObject = nullObject;
            Fill();
            source.CollectionChanged += Source_CollectionChanged;
        }

        private void Fill()
        {
            Add(_nullObject);
            foreach (T item in _source)
            {
                Add(item);
            }
        }

        void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Index 0 holds the null object, so source index i is index i + 1 here.
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        Insert(e.NewStartingIndex + 1 + i, (T)e.NewItems[i]);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        // Removing at the same index works because the removed items are
                        // contiguous. For example, 2 items removed at source index 3 mean index 4
                        // here is removed twice, taking the items that were at 4 and 5.
                        RemoveAt(e.OldStartingIndex + 1);
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    // Only one item is moved. A source move from 2 to 0 becomes 3 to 1 here, so
                    // index 0 is never touched.
                    Move(e.OldStartingIndex + 1, e.NewStartingIndex + 1);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        this[e.NewStartingIndex + 1 + i] = (T)e.NewItems[i];
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Clear also drops the null object, so Fill adds it back first.
                    Clear();
                    Fill();
                    break;
            }
        }
    }
}
