/*
 * Mirrors an observable source collection as factory-made items, index for index. The constructor
 * fills the collection from the source and then subscribes to CollectionChanged. The handler
 * replays each source change at the same indices and calls the factory for every new source item.
 * The two collections stay aligned only while this one changes through the handler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace CalsaLix.Common
{
    /// <summary>
    /// Holds one item made by the factory for each item of the source, in the same order, and
    /// follows the source's changes.
    /// </summary>
    public class FactoryObservableCollection<TSource, TTarget> : ObservableCollection<TTarget>
    {
        private readonly ObservableCollection<TSource> _source;
        private readonly Func<TSource, TTarget> _factory;

        public FactoryObservableCollection(ObservableCollection<TSource> source, Func<TSource, TTarget> factory)
        {
            _source = source;
            _factory = factory;
            foreach (TSource item in source)
            {
                Add(factory(item));
            }
            // The subscription is made after the first fill. Through this handler, the source
            // keeps this collection reachable for as long as the source lives.
            source.CollectionChanged += Source_CollectionChanged;
        }

        void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Example: when two items are inserted into the source at index 3, two factory
                    // items are inserted here at 3 and 4.
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        Insert(e.NewStartingIndex + i, _factory((TSource)e.NewItems[i]));
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    // Each removal shifts the next item down, so the same index is removed
                    // repeatedly. Removing two items at 5 calls RemoveAt(5) twice.
                    for (int i = 0; i < e.OldItems.Count; i++)
                    {
                        RemoveAt(e.OldStartingIndex);
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    // The existing target item is moved, and the factory is not called.
                    Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Replace:
                    for (int i = 0; i < e.NewItems.Count; i++)
                    {
                        // New target items come from the factory; the items they replace are
                        // dropped.
                        this[e.NewStartingIndex + i] = _factory((TSource)e.NewItems[i]);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // The event arguments of a Reset carry no items, so the collection is rebuilt
                    // from the whole source.
                    Clear();
                    foreach (TSource item in _source)
                    {
                        Add(_factory(item));
                    }
                    break;
            }
        }
    }
}
