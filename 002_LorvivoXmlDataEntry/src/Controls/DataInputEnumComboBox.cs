/*
 * Presents a template's enumeration as a drop-down list and writes the chosen value into a
 * user-document item. DataEnumInputComboBoxValue wraps one enumeration entry and builds its
 * display text from an EnumFormat. The combo box lists one wrapper per entry, led by a shared
 * blank wrapper whenever there is at least one entry. Selection changes and validation run
 * TryUpdateValue, which checks the choice with the enumeration template, stores the entry's value
 * as text, records any failure in Error and raises ValueUpdated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.Configuration;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Controls
{
    internal class DataEnumInputComboBoxValue
    {
        private readonly EnumFormat _format;
        private readonly SchemaEnumerationItem _item;

        public DataEnumInputComboBoxValue(SchemaEnumerationItem item, EnumFormat format)
        {
            _item = item;
            _format = format;
        }

        public SchemaEnumerationItem Value
        {
            get { return _item; }
        }

        public string Label
        {
            get
            {
                // For an entry with value A and label Alpha, ValueOnly shows A, Default and
                // LabelOnly show Alpha, and CodeDashLabel shows A - Alpha.
                switch (_format)
                {
                    case EnumFormat.ValueOnly:
                        return string.Format("{0}", _item.Value);
                    case EnumFormat.Default:
                    case EnumFormat.LabelOnly:
                        return string.Format("{0}", _item.Label);
                    case EnumFormat.CodeDashLabel:
                        return string.Format("{0} - {1}", _item.Value, _item.Label);
                    default:
                        // An EnumFormat value not handled above throws whenever the label is read,
                        // including when the list draws the item.
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// One shared instance wraps SchemaEnumerationItem.Empty; TryUpdateValue spots the blank
        /// choice by comparing its item with that empty entry.
        /// </summary>
        public static DataEnumInputComboBoxValue Empty = new DataEnumInputComboBoxValue(SchemaEnumerationItem.Empty, EnumFormat.Default);
    }

    internal class DataInputEnumComboBox : ComboBox, IDataInputControl
    {
        private readonly UserDocumentModelItem _userModelItem;
        private Exception _error;
        public event EventHandler ValueUpdated;

        public DataInputEnumComboBox(UserDocumentModelItem userModelItem)
        {
            _userModelItem = userModelItem;

            ValueMember = "Value";
            DisplayMember = "Label";

            var values = new List<DataEnumInputComboBoxValue>();
            // Without a hint, entries show as code dash label; with one, the hint's EnumFormat
            // decides.
            var format = userModelItem.TemplateItem.Hint == null ? EnumFormat.CodeDashLabel : userModelItem.TemplateItem.Hint.EnumFormat;
            foreach (var item in TemplateModelItem.EnumItems)
            {
                var comboValue = new DataEnumInputComboBoxValue(item, format);
                values.Add(comboValue);
            }

            // The blank entry lets the user go back to no value; an enumeration with no entries
            // leaves the list empty.
            if (values.Count > 0)
            {
                values.Insert(0, DataEnumInputComboBoxValue.Empty);
            }

            foreach (var value in values)
            {
                Items.Add(value);
            }

            // DropDownList forbids free typing, so any selection is one of the listed wrappers.
            DropDownStyle = ComboBoxStyle.DropDownList;
            AutoCompleteSource = AutoCompleteSource.ListItems;
            AutoCompleteMode = AutoCompleteMode.Suggest;
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            TryUpdateValue();
            base.OnSelectedIndexChanged(e);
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
                // With no selection SelectedItem is null, and the exception this raises is caught
                // below, clearing the item and setting Error.
                var item = ((DataEnumInputComboBoxValue) this.SelectedItem).Value;
                if (item == SchemaEnumerationItem.Empty)
                {
                    // The blank choice is checked as a missing value, yet the item receives the
                    // empty entry's value as text rather than null.
                    TemplateModelItem.ParseValue(null);
                    _userModelItem.Value = item.Value.ToString();
                }
                else
                {
                    TemplateModelItem.ParseValue(item.Value.ToString());
                    _userModelItem.Value = item.Value.ToString();
                }
                _error = null;
            }
            catch (Exception e)
            {
                _userModelItem.Value = null;
                _error = e;
            }
            OnValueUpdated();
        }

        private EnumerationTemplateModelItem TemplateModelItem
        {
            get { return (EnumerationTemplateModelItem) _userModelItem.TemplateItem; }
        }

        public Exception Error
        {
            get { return _error; }
        }

        public object UserInput
        {
            get
            {
                // No selection reads as an empty string; otherwise the selected schema entry
                // itself is returned, not its text.
                var value = (DataEnumInputComboBoxValue) SelectedItem;
                if (value == null)
                {
                    return "";
                }
                return value.Value;
            }
        }

        public new object Value
        {
            get { return SelectedItem; }
            set
            {
                if (value == null)
                {
                    // Null selects the first entry, which is the blank one when the list has
                    // items; an empty list selects nothing.
                    SelectedIndex = Items.Count > 0 ? 0 : -1;
                    return;
                }
                foreach (DataEnumInputComboBoxValue item in Items)
                {
                    // Values are compared only as strings, and the first matching entry is
                    // selected; a value matching none leaves the current selection as it was.
                    if (string.Compare(value as string, item.Value.Value as string) == 0)
                    {
                        SelectedItem = item;
                        return;
                    }
                }
            }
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
