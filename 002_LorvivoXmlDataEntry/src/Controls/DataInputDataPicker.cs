/*
 * Binds a date picker with a check box to one user-document item: a ticked box means a date, an
 * unticked one means no value. Each date change, check change or validation runs TryUpdateValue.
 * It writes the date as yyyy-MM-dd text into the item once the date template accepts it, records
 * any exception in Error and raises ValueUpdated. The Value setter lets callers load a DateTime, a
 * date string or null.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Controls
{
    internal class DataInputDataPicker : DateTimePicker, IDataInputControl
    {
        private readonly UserDocumentModelItem _userModelItem;
        private Exception _error;
        public event EventHandler ValueUpdated;

        public DataInputDataPicker(UserDocumentModelItem userModelItem)
        {
            _userModelItem = userModelItem;
            // The picker refuses DateTime's full range (MaxValue throws), so the range is set to the
            // widest it accepts, 1753-01-01 to 9998-12-31; a date outside it still throws.
            MinDate = DateTimePicker.MinimumDateTime;
            MaxDate = DateTimePicker.MaximumDateTime;
            ShowCheckBox = true;
            // Starts unticked, so a new control reports no date until the user ticks the box or
            // Value is set.
            Checked = false;
        }

        public Exception Error
        {
            get { return _error; }
        }

        public object UserInput
        {
            get
            {
                object value = null;
                // An unticked box yields null, even though the picker still shows a date.
                if (Checked)
                {
                    value = Value;
                }
                return value;
            }
        }

        public new object Value
        {
            get { return base.Value; }
            set
            {
                if (value == null)
                {
                    Checked = false;
                    return;
                }
                Checked = true;
                if (value is DateTime)
                {
                    // Only the date part is kept, so any time of day becomes midnight.
                    base.Value = ((DateTime) value).Date;
                    return;
                }
                // Any other non-null value is cast to string, so another type throws
                // InvalidCastException; DateTime.Parse reads the string with the current culture.
                base.Value = DateTime.Parse((string) value).Date;
            }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            TryUpdateValue();
            base.OnValueChanged(eventargs);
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
                if (Checked)
                {
                    // This yyyy-MM-dd text is both what the template parses and what the item
                    // stores.
                    var value = base.Value.ToString("yyyy-MM-dd");
                    TemplateModelItem.ParseValue(value);
                    _userModelItem.Value = value;
                }
                else
                {
                    TemplateModelItem.ParseValue(null);
                    _userModelItem.Value = null;
                }
                _error = null;
            }
            catch (Exception e)
            {
                // On failure the item is cleared rather than left holding a rejected date, and
                // Error keeps the reason.
                _userModelItem.Value = null;
                _error = e;
            }
            OnValueUpdated();
        }

        private DateTemplateModelItem TemplateModelItem
        {
            get { return (DateTemplateModelItem) _userModelItem.TemplateItem; }
        }

        private void OnValueUpdated()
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
