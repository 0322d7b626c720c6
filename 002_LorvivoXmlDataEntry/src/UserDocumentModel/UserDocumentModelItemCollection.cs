using System;
using System.Collections;
using System.Collections.Generic;

namespace Lorvivo.XmlDataEntry.UserDocumentModel
{
    /// <summary>
    /// The children of a UserDocumentModelItem. Only the item changes it. CollectionChanged has
    /// the collection as sender; an insert is raised after it happens and a removal before, so
    /// handlers can read this[e.Index] in both cases.
    /// </summary>
    public class UserDocumentModelItemCollection : IEnumerable<UserDocumentModelItem>
    {
        private readonly List<UserDocumentModelItem> _items = new List<UserDocumentModelItem>();

        public event EventHandler<CollectionChangedEventArgs> CollectionChanged;

        public int Count
        {
            get { return _items.Count; }
        }

        public UserDocumentModelItem this[int index]
        {
            get { return _items[index]; }
        }

        public int IndexOf(UserDocumentModelItem item)
        {
            return _items.IndexOf(item);
        }

        public IEnumerator<UserDocumentModelItem> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        internal void Add(UserDocumentModelItem item)
        {
            Insert(_items.Count, item);
        }

        internal void Insert(int index, UserDocumentModelItem item)
        {
            _items.Insert(index, item);
            OnCollectionChanged(CollectionChangedEventArgs.ChangeTypes.ItemAdded, index);
        }

        internal void Remove(UserDocumentModelItem item)
        {
            var index = _items.IndexOf(item);
            OnCollectionChanged(CollectionChangedEventArgs.ChangeTypes.ItemRemoved, index);
            _items.RemoveAt(index);
        }

        private void OnCollectionChanged(CollectionChangedEventArgs.ChangeTypes changeType, int index)
        {
            CollectionChanged?.Invoke(this, new CollectionChangedEventArgs(changeType, index));
        }
    }
}
