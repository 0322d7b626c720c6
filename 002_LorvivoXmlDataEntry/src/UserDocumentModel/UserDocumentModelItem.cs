using System;
using System.Collections.Generic;
using Lorvivo.XmlDataEntry.TemplateModel;

namespace Lorvivo.XmlDataEntry.UserDocumentModel
{
    /// <summary>
    /// One element or attribute of the user's record. Fields (items whose template has no
    /// children) hold a Value checked against the template; groups hold Items. Validity and Dirty
    /// are carried up to the root, which is what the program watches.
    /// </summary>
    public class UserDocumentModelItem
    {
        private readonly UserDocumentModelItem _parent;
        private readonly ITemplateModelItem _templateItem;
        private readonly UserDocumentModelItemCollection _items = new UserDocumentModelItemCollection();
        private readonly List<Exception> _errors = new List<Exception>();
        private string _value;
        private ItemValidity _validity;
        private bool _dirty;

        public event EventHandler ValueChanged;
        public event EventHandler LabelChanged;
        public event EventHandler ValidityChanged;
        public event EventHandler DirtyChanged;

        internal UserDocumentModelItem(UserDocumentModelItem parent, ITemplateModelItem templateItem)
        {
            _parent = parent;
            _templateItem = templateItem;
        }

        public string Name
        {
            get { return _templateItem.Name; }
        }

        /// <summary>
        /// Setting re-checks the item, updates Validity up to the root and marks the document
        /// Dirty. Null and the empty string are the same value, so setting one over the other
        /// changes nothing.
        /// </summary>
        public string Value
        {
            get { return _value; }
            set
            {
                if (string.Equals(_value ?? string.Empty, value ?? string.Empty, StringComparison.Ordinal))
                {
                    return;
                }
                _value = value;
                CheckValue();
                OnValueChanged();
                UpdateValidity();
                MarkDirty();
            }
        }

        /// <summary>
        /// The display name; a repeatable group adds its 1-based position, as in "Inspector 2".
        /// </summary>
        public string Label
        {
            get
            {
                if (_parent != null && _templateItem.HasChildren && _templateItem.MaxOccurs > 1)
                {
                    return string.Format("{0} {1}", DisplayName, _parent.IndexOf(this));
                }
                return DisplayName;
            }
        }

        public string DisplayName
        {
            get { return _templateItem.DisplayName; }
        }

        /// <summary>
        /// A removed item keeps its parent, so rows can still unsubscribe through it.
        /// </summary>
        public UserDocumentModelItem Parent
        {
            get { return _parent; }
        }

        public ITemplateModelItem TemplateItem
        {
            get { return _templateItem; }
        }

        public UserDocumentModelItemCollection Items
        {
            get { return _items; }
        }

        /// <summary>
        /// What TemplateItem.ParseValue threw for this field's own value; empty for groups.
        /// </summary>
        public IList<Exception> Errors
        {
            get { return _errors; }
        }

        /// <summary>
        /// Invalid when this item has errors or any child is Invalid, otherwise Ok.
        /// </summary>
        public ItemValidity Validity
        {
            get { return _validity; }
        }

        public bool Dirty
        {
            get { return _dirty; }
        }

        /// <summary>
        /// Clears Dirty on this item and all its descendants.
        /// </summary>
        public void MarkAsClean()
        {
            foreach (var item in _items)
            {
                item.MarkAsClean();
            }
            if (_dirty)
            {
                _dirty = false;
                OnDirtyChanged();
            }
        }

        /// <summary>
        /// Adds an occurrence of template, with its required children, after the last one there
        /// is (or where the template's order puts the first) and returns it.
        /// </summary>
        /// <exception cref="InvalidOperationException">There are MaxOccurs already.</exception>
        public UserDocumentModelItem AddElement(ITemplateModelItem template)
        {
            if (!CanAdd(template))
            {
                throw new InvalidOperationException(string.Format("{0} allows at most {1} occurrences of {2}.", Label, template.MaxOccurs, template.DisplayName));
            }

            var item = new UserDocumentModelItem(this, template);
            item.AddRequiredChildren();
            item.Check();
            _items.Insert(InsertIndexOf(template), item);

            MarkDirty();
            UpdateValidity();
            OnSiblingLabelsChanged(template, item);
            return item;
        }

        public bool CanAdd(ITemplateModelItem template)
        {
            return CountOf(template) < template.MaxOccurs;
        }

        public int CountOf(ITemplateModelItem template)
        {
            var count = 0;
            foreach (var item in _items)
            {
                if (item.TemplateItem == template)
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// The 1-based position of item among this item's children of the same template, or 0
        /// when it is not one of them.
        /// </summary>
        public int IndexOf(UserDocumentModelItem item)
        {
            var index = 0;
            foreach (var child in _items)
            {
                if (child.TemplateItem == item.TemplateItem)
                {
                    index++;
                    if (child == item)
                    {
                        return index;
                    }
                }
            }
            return 0;
        }

        public bool CanRemove()
        {
            return _parent != null && _parent.CountOf(_templateItem) > _templateItem.MinOccurs;
        }

        /// <exception cref="InvalidOperationException">CanRemove() is false.</exception>
        public void Remove()
        {
            if (!CanRemove())
            {
                throw new InvalidOperationException(string.Format("{0} cannot be removed.", Label));
            }

            _parent._items.Remove(this);
            _parent.UpdateValidity();
            _parent.MarkDirty();
            _parent.OnSiblingLabelsChanged(_templateItem, this);
        }

        /// <summary>
        /// The descendants with that template, in document order.
        /// </summary>
        public IEnumerable<UserDocumentModelItem> GetItemsByTemplateModelItem(ITemplateModelItem template)
        {
            var found = new List<UserDocumentModelItem>();
            CollectByTemplate(template, found);
            return found;
        }

        // Internal: building a document

        /// <summary>
        /// Appends a new child of that template, with nothing under it yet.
        /// </summary>
        internal UserDocumentModelItem AppendNew(ITemplateModelItem template)
        {
            var item = new UserDocumentModelItem(this, template);
            _items.Add(item);
            return item;
        }

        /// <summary>
        /// Sets the value as read from a file: no check, no events, not dirty. Check() follows.
        /// </summary>
        internal void LoadValue(string value)
        {
            _value = value;
        }

        /// <summary>
        /// Tops up the occurrences of every child template to what a blank document has.
        /// </summary>
        internal void AddRequiredChildren()
        {
            foreach (var template in _templateItem.Items)
            {
                AddRequired(template);
            }
        }

        /// <summary>
        /// Tops up the occurrences of template: a field at least once, a group MinOccurs times,
        /// each new one with its own required children.
        /// </summary>
        internal void AddRequired(ITemplateModelItem template)
        {
            var required = template.HasChildren ? template.MinOccurs : Math.Max(1, template.MinOccurs);
            while (CountOf(template) < required)
            {
                AppendNew(template).AddRequiredChildren();
            }
        }

        /// <summary>
        /// Computes the errors and validity of this subtree without raising events.
        /// </summary>
        internal void Check()
        {
            foreach (var item in _items)
            {
                item.Check();
            }
            CheckValue();
            _validity = ComputeValidity();
        }

        // Private

        private void CheckValue()
        {
            _errors.Clear();
            if (!_templateItem.HasChildren)
            {
                try
                {
                    _templateItem.ParseValue(_value);
                }
                catch (Exception ex)
                {
                    _errors.Add(ex);
                }
            }
        }

        private ItemValidity ComputeValidity()
        {
            if (_errors.Count > 0)
            {
                return ItemValidity.Invalid;
            }
            foreach (var item in _items)
            {
                if (item.Validity == ItemValidity.Invalid)
                {
                    return ItemValidity.Invalid;
                }
            }
            return ItemValidity.Ok;
        }

        /// <summary>
        /// Recomputes Validity and, where it changed, raises ValidityChanged and goes on to the
        /// parent.
        /// </summary>
        private void UpdateValidity()
        {
            var validity = ComputeValidity();
            if (validity != _validity)
            {
                _validity = validity;
                OnValidityChanged();
                if (_parent != null)
                {
                    _parent.UpdateValidity();
                }
            }
        }

        private void MarkDirty()
        {
            for (var item = this; item != null; item = item._parent)
            {
                if (!item._dirty)
                {
                    item._dirty = true;
                    item.OnDirtyChanged();
                }
            }
        }

        /// <summary>
        /// With items of template added or removed, the numbered labels of the others change.
        /// </summary>
        private void OnSiblingLabelsChanged(ITemplateModelItem template, UserDocumentModelItem changed)
        {
            foreach (var item in _items)
            {
                if (item.TemplateItem == template && item != changed)
                {
                    item.OnLabelChanged();
                }
            }
        }

        /// <summary>
        /// The position a new item of template goes to: after the last of that template, else
        /// before the first item of a later template.
        /// </summary>
        private int InsertIndexOf(ITemplateModelItem template)
        {
            for (var i = _items.Count - 1; i >= 0; i--)
            {
                if (_items[i].TemplateItem == template)
                {
                    return i + 1;
                }
            }

            var order = _templateItem.Items.IndexOf(template);
            for (var i = 0; i < _items.Count; i++)
            {
                if (_templateItem.Items.IndexOf(_items[i].TemplateItem) > order)
                {
                    return i;
                }
            }
            return _items.Count;
        }

        private void CollectByTemplate(ITemplateModelItem template, List<UserDocumentModelItem> found)
        {
            foreach (var item in _items)
            {
                if (item.TemplateItem == template)
                {
                    found.Add(item);
                }
                item.CollectByTemplate(template, found);
            }
        }

        private void OnValueChanged()
        {
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnLabelChanged()
        {
            LabelChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnValidityChanged()
        {
            ValidityChanged?.Invoke(this, EventArgs.Empty);
        }

        private void OnDirtyChanged()
        {
            DirtyChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
