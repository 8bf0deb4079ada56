using System;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

namespace Net.DalbeTor.SOLLETIX.Datapage.HelperLib
{
    /// <summary>
    /// ListEx item
    /// </summary>
    public class ListExItem<T>
    {
        private bool _isSelected;
        private T _item;

        /// <summary>
        /// IsSelected status for item
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        /// <summary>
        /// Wraped item
        /// </summary>
        public T Item
        {
            get { return _item; }
            set { _item = value; }
        }
    }

    /// <summary>
    /// Enhanced List class
    /// </summary>
    public class ListEx<T> : IList<T>, INotifyCollectionChanged where T : class
    {
        /// <summary>
        /// Each item is wrapped with a selection flag that starts false; the IList members see only
        /// the wrapped items.
        /// </summary>
        private List<ListExItem<T>> _items;

        /// <summary>
        /// Notify system, if item is changed
        /// </summary>
        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Construct an empty list
        /// </summary>
        public ListEx()
        {
            _items = new List<ListExItem<T>>();
        }
        
        /// <summary>
        /// Constructor
        /// </summary>
        public ListEx(List<T> refList)
        {
            if (refList != null)
            {
                // The items are copied into new wrappers, so later changes to refList are not
                // reflected here.
                var collection = from p in refList select new ListExItem<T>() { IsSelected = false, Item = p };
                _items = collection.ToList<ListExItem<T>>();
            }
            else
            {
                _items = new List<ListExItem<T>>();
            }
        }
        
        /// <summary>
        /// Raise collection change notification
        /// </summary>
        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Invoke the item changed event handler
            if (CollectionChanged != null)
            {
                CollectionChanged(sender, e);
            }
        }

        /// <summary>
        /// Get enumerator
        /// </summary>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return new ListExEnumerator<T>(this);
        }

        /// <summary>
        /// Get index of specific item in collection
        /// </summary>
        /// <param name="item">Item</param>
        /// <returns>Index of item</returns>
        public int IndexOf(T item)
        {
            return GetIndex(item);
        }

        /// <summary>
        /// Inner helper function for find item in collection
        /// </summary>
        private int GetIndex(T item)
        {
            int index = -1;
            foreach (var sub in _items)
            {
                index++;
                // T is constrained to class, so == compares references and an equal but distinct
                // object is not found. Remove uses Equals instead.
                if (sub.Item == item)
                {
                    return index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Insert item at specified position
        /// </summary>
        /// <param name="index">Position to insert</param>
        /// <param name="item">Item</param>
        public void Insert(int index, T item)
        {
            ListExItem<T> listItem = new ListExItem<T>() { IsSelected = false, Item = item };
            _items.Insert(index,listItem);

            // Raised after the insert; the args carry the item but no position.
            OnCollectionChanged(this, new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add, item));
        }

        /// <summary>
        /// Accesses specified item at indexer
        /// </summary>
        public T this[int index]
        {
            get
            {
                return _items[index].Item;
            }
            set
            {
                // Assigning a value that Equals the current one changes nothing and raises no
                // event.
                if (!object.Equals(value, _items[index].Item))
                {
                    var oldValue = _items[index].Item;
                    _items[index].Item = value;
                    OnCollectionChanged(this, new NotifyCollectionChangedEventArgs
                        (NotifyCollectionChangedAction.Replace, value, oldValue));
                }
            }
        }

        /// <summary>
        /// Remove item at specified position 
        /// </summary>
        /// <param name="index">Position</param>
        public void RemoveAt(int index)
        {
            var item = _items[index].Item;
            // The item is read before removal so the Remove event can carry it; an out-of-range
            // index throws before any event.
            _items.RemoveAt(index);

            OnCollectionChanged(this, new NotifyCollectionChangedEventArgs
                (NotifyCollectionChangedAction.Remove, item));
        }

        /// <summary>
        /// Add item
        /// </summary>
        /// <param name="item">Item to add</param>
        public void Add(T item)
        {
            ListExItem<T> listItem = new ListExItem<T>() { IsSelected = false, Item = item };
            _items.Add(listItem);

            OnCollectionChanged(this, new NotifyCollectionChangedEventArgs
                (NotifyCollectionChangedAction.Add, item));
        }

        /// <summary>
        /// Check if the collection contains specific item or not
        /// </summary>
        /// <param name="item">Item</param>
        public bool Contains(T item)
        {
             return  !(GetIndex(item) == -1);   
        }

        /// <summary>
        /// Copy all data to array
        /// </summary>
        public void CopyTo(T[] array, int arrayIndex)
        {
            // There is no bounds check: the array needs room for Count items starting at
            // arrayIndex. For example, 3 items at arrayIndex 2 need a length of 5 or more.
            for (int i = 0; i < this._items.Count; ++i)
            {
                array[i + arrayIndex] = this._items[i].Item;
            }            
        }

        /// <summary>
        /// Remove item
        /// </summary>
        /// <param name="item">Item to remove</param>
        public bool Remove(T item)
        {
            bool result = false;

            // Remove all matched items from the end
            for (int i = _items.Count - 1; i >= 0; --i)
            {
                // Walking backwards keeps the indices of unvisited entries valid after RemoveAt.
                // Matching uses Equals, so every equal item is removed.
                if (object.Equals(_items[i].Item, item))
                {
                    result = true;
                    var removed = _items[i].Item;
                    _items.RemoveAt(i);
                    OnCollectionChanged(this, new NotifyCollectionChangedEventArgs
                        (NotifyCollectionChangedAction.Remove, removed));
                }
            }

            return result;
        }

        /// <summary>
        /// Clear all items
        /// </summary>
        public void Clear()
        {
            _items.Clear();

            OnCollectionChanged(this, new NotifyCollectionChangedEventArgs
                (NotifyCollectionChangedAction.Reset));
        }

        /// <summary>
        /// Get reference list item count
        /// </summary>
        public int Count
        {
            get
            {
                return _items.Count;
            }
        }

        /// <summary>
        /// Get readonly property setting
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Get non-generic enumerator
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return new ListExEnumerator<T>(this);
        }
    }

    /// <summary>
    /// Enhanced list enumerator
    /// </summary>
    internal class ListExEnumerator<T> : IEnumerator<T> where T : class
    {
        /// <summary>
        /// Goes through the list's indexer and Count on every step, so changes made while
        /// enumerating are seen rather than rejected.
        /// </summary>
        private int _index = -1;

        private ListEx<T> _wrapper;

        /// <summary>
        /// Constructor
        /// </summary>
        public ListExEnumerator(ListEx<T> wrapper)
        {
            _wrapper = wrapper;
        }

        /// <summary>
        /// Reset
        /// </summary>
        public void Reset()
        {
            // Moves back to before the first item; Current must not be read until MoveNext has
            // returned true.
            _index = -1;
        }

        /// <summary>
        /// Move to next
        /// </summary>
        public bool MoveNext()
        {
            // Example: with 3 items, _index goes 0, 1, 2, and the next call returns false with
            // _index left at 2.
            if (_index >= _wrapper.Count - 1)
            {
                return false;
            }
            _index++;

            return true;
        }

        /// <summary>
        /// Get current item
        /// </summary>
        public T Current
        {
            get
            {
                return _wrapper[_index];
            }
        }

        /// <summary>
        /// Dispose
        /// </summary>
        public void Dispose()
        {
            // nothing to dispose
        }

        /// <summary>
        /// Get current item
        /// </summary>
        object IEnumerator.Current
        {
            get
            {
                return _wrapper[_index];
            }
        }
    }
}
