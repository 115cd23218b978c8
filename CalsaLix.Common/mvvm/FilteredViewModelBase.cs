/*
 * Wraps a source sequence in a ListCollectionView whose filter defers to the subclass's
 * FilterItem, using a normalised search string. Setting SearchString normalises the text and
 * refreshes the view. The view's CurrentChanged updates SelectedItem, and setting SelectedItem
 * moves the view's current item, so either side can drive the selection. SetFilteredSource and
 * ClearFilteredSource swap views, moving the CurrentChanged handler and resetting the selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Data;

namespace CalsaLix.Common.MVVM
{
    /// <summary>
    /// A view model showing a source list through a filtered view. Each source gets a view of its
    /// own; SelectedItem follows the view's current item and the other way round.
    /// </summary>
    public abstract class FilteredViewModelBase<T> : ViewModelBase
    {
        public const string FilteredItemsProperty = "FilteredItems";
        public const string SearchStringProperty = "SearchString";
        public const string SelectedItemProperty = "SelectedItem";

        protected IEnumerable<T> _items;
        /// <summary>
        /// Starts empty, so every item passes Filter until a search is entered.
        /// </summary>
        private string _filterString = string.Empty;

        protected FilteredViewModelBase()
        {
        }

        protected FilteredViewModelBase(IEnumerable<T> items)
        {
            SetFilteredSource(items);
        }

        public ICollectionView FilteredItems
        {
            get { return GetValue<ICollectionView>(FilteredItemsProperty); }
            private set { SetValue(FilteredItemsProperty, value); }
        }

        /// <summary>
        /// The search text; an empty one shows every item.
        /// </summary>
        public string SearchString
        {
            get { return GetValue<string>(SearchStringProperty); }
            set
            {
                if (SetValue(SearchStringProperty, value))
                {
                    // Normalised once here rather than for each item, so every Filter call during
                    // the Refresh compares against the same lower-case string.
                    _filterString = ProcessStringForFiltering(value);
                    if (FilteredItems != null)
                    {
                        FilteredItems.Refresh();
                    }
                }
            }
        }

        public T SelectedItem
        {
            get { return GetValue<T>(SelectedItemProperty); }
            set
            {
                // The round trip ends: MoveCurrentTo raises CurrentChanged, which sets the same
                // value again, and SetValue then returns false.
                if (SetValue(SelectedItemProperty, value) && FilteredItems != null)
                {
                    FilteredItems.MoveCurrentTo(value);
                }
            }
        }

        /// <summary>
        /// Whether the item matches filterString, which has already been through
        /// ProcessStringForFiltering.
        /// </summary>
        protected abstract bool FilterItem(T item, string filterString);

        /// <summary>
        /// Normalises text for comparing: null becomes empty, letters become lower case.
        /// </summary>
        protected string ProcessStringForFiltering(string input)
        {
            return (input ?? string.Empty).ToLowerInvariant();
        }

        protected void SetFilteredSource(IEnumerable<T> source)
        {
            _items = source;
            // An IList source is used as it is; any other sequence is copied once with ToList, so
            // later changes to it do not reach the view.
            var view = new ListCollectionView(source as IList ?? source.ToList());
            view.Filter = Filter;
            // The view starts with no current item, in line with the default SelectedItem that
            // SetView sets next.
            view.MoveCurrentToPosition(-1);
            SetView(view);
        }

        protected void ClearFilteredSource()
        {
            _items = null;
            SetView(null);
        }

        private void SetView(ICollectionView view)
        {
            if (FilteredItems != null)
            {
                // Detaching here stops a replaced view from still driving SelectedItem.
                FilteredItems.CurrentChanged -= FilteredItems_CurrentChanged;
            }
            if (view != null)
            {
                view.CurrentChanged += FilteredItems_CurrentChanged;
            }
            FilteredItems = view;
            // Runs after FilteredItems is replaced, so when the selection changes, only the new
            // view is moved.
            SelectedItem = default(T);
        }

        private bool Filter(object item)
        {
            // An empty or whitespace-only search shows every item, so FilterItem is never called
            // with such a string.
            if (string.IsNullOrWhiteSpace(_filterString))
            {
                return true;
            }
            return FilterItem((T)item, _filterString);
        }

        private void FilteredItems_CurrentChanged(object sender, EventArgs e)
        {
            var view = (ICollectionView)sender;
            // A current item that is null or not a T, as when there is no current position, gives
            // default(T).
            SelectedItem = (view.CurrentItem is T) ? (T)view.CurrentItem : default(T);
        }
    }
}
