/*
 * Offers, in an editable combo box, the values of the items a foreign-key constraint points to,
 * and writes the chosen or typed value into the user-document item. At construction it climbs from
 * the item to the ancestor whose template is the constraint's scope. It then lists every item
 * under that ancestor matching one of the constraint's target templates, each wrapped to show its
 * parent's label. Selection changes, text edits and validation all run TryUpdateValue, which
 * checks the current value with the template, stores it, sets Error and raises ValueUpdated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Controls
{
    internal class DataInputForeignKeyComboBoxValue
    {
        private UserDocumentModelItem _target;

        public DataInputForeignKeyComboBoxValue(UserDocumentModelItem target)
        {
            _target = target;
        }

        public string Value
        {
            get { return _target.Value; }
        }

        public string Label
        {
            // The entry shows its target's parent label, while Value is the target's own value.
            get { return _target.Parent.Label; }
        }
    }

    internal class DataInputForeignKeyComboBox : ComboBox, IDataInputControl
    {
        private readonly UserDocumentModelItem _userModelItem;
        private Exception _error;
        private readonly UniqueConstraint _constraint;
        public event EventHandler ValueUpdated;

        public DataInputForeignKeyComboBox(UserDocumentModelItem userModelItem)
        {
            _userModelItem = userModelItem;
            _constraint = _userModelItem.TemplateItem.ForeignKeyConstraint;
            ValueMember = "Value";
            DisplayMember = "Label";

            // Find the item that can see the constraint target
            var item = userModelItem;
            while (item != null && item.TemplateItem != _constraint.Scope)
            {
                item = item.Parent;
            }

            // If no ancestor has the scope template, the list stays empty and a value can only be
            // typed.
            if (item != null)
            {
                var targets = new List<UserDocumentModelItem>();
                // Entries are grouped by target template, in the order of the constraint's items.
                foreach (var targetTemplateItem in _constraint.Items)
                {
                    targets.AddRange(item.GetItemsByTemplateModelItem(targetTemplateItem));
                }
                foreach (var target in targets)
                {
                    Items.Add(new DataInputForeignKeyComboBoxValue(target));
                }
            }

            // DropDown, unlike DropDownList, allows typing a value that is not listed, which Value
            // then returns as Text.
            DropDownStyle = ComboBoxStyle.DropDown;
            AutoCompleteSource = AutoCompleteSource.ListItems;
            AutoCompleteMode = AutoCompleteMode.Suggest;
        }

        public Exception Error
        {
            get { return _error; }
        }

        public object UserInput
        {
            get { return "!"; }
        }

        public new object Value
        {
            get
            {
                // A selected entry gives its target's value; otherwise whatever text is typed is
                // returned.
                if (SelectedIndex != -1)
                {
                    var value = (DataInputForeignKeyComboBoxValue) SelectedItem;
                    return value.Value;
                }
                return Text;
            }
            set
            {
                if (value == null)
                {
                    SelectedIndex = -1;
                    return;
                }
                // The old selection is dropped first, so a value with no entry is not hidden by it.
                SelectedIndex = -1;
                foreach (DataInputForeignKeyComboBoxValue item in Items)
                {
                    if (string.Compare(value as string, item.Value) == 0)
                    {
                        SelectedItem = item;
                        break;
                    }
                }
                // When no entry matches, the value is shown as typed text so it is not lost.
                if (SelectedIndex == -1)
                {
                    Text = value.ToString();
                }
            }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            TryUpdateValue();
            base.OnSelectedIndexChanged(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            TryUpdateValue();
            base.OnTextChanged(e);
        }

        protected override void OnValidating(CancelEventArgs e)
        {
            TryUpdateValue();
            base.OnValidating(e);
        }

        private void TryUpdateValue()
        {
            try
            {
                // Value.ToString() gives the selected target value or the box text; if the
                // template rejects it, the item is cleared.
                _userModelItem.TemplateItem.ParseValue(Value.ToString());
                _userModelItem.Value = Value.ToString();
                _error = null;
            }
            catch (Exception e)
            {
                _userModelItem.Value = null;
                _error = e;
            }
            OnValueUpdated();
        }
        
        protected virtual void OnValueUpdated()
        {
            if (ValueUpdated != null)
            {
                ValueUpdated(this, EventArgs.Empty);
            }
        }

        event EventHandler IDataInputControl.SizeChanged
        {
            add { SizeChanged += value; }
            remove { SizeChanged -= value; }
        }

        int IDataInputControl.Height
        {
            get { return Height; }
        }
    }
}
