/*
 * Text box for a decimal item that copies every edit into the user-document item. Each text change
 * or validation passes the text through the decimal template's ParseValue. It stores the raw text
 * in the item whether or not it parses, keeps the exception in Error and raises ValueUpdated.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Controls
{
    internal class DataInputDecimalTextControl : TextBox, IDataInputControl
    {
        private readonly UserDocumentModelItem _userModelItem;
        private Exception _error;
        public event EventHandler ValueUpdated;

        public DataInputDecimalTextControl(UserDocumentModelItem userModelItem)
        {
            _userModelItem = userModelItem;
        }

        public Exception Error
        {
            get { return _error; }
        }

        public object UserInput
        {
            get { return Text; }
        }

        public object Value
        {
            // Parsed as the template checks it: "1.5" gives 1.5, and an empty optional box null.
            get { return TemplateModelItem.ParseValue(Text); }
            // Convert.ToString turns null into an empty string, which clears the box and, through
            // OnTextChanged, updates the item.
            set { Text = Convert.ToString(value); }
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
                TemplateModelItem.ParseValue(Text);
                _userModelItem.Value = Text;
                _error = null;
            }
            catch (Exception e)
            {
                // A rejected text is still stored in the item, so what the user typed survives;
                // only Error marks it as invalid.
                _userModelItem.Value = Text;
                _error = e;
            }
            OnValueUpdated();
        }

        private DecimalTemplateModelItem TemplateModelItem
        {
            get { return (DecimalTemplateModelItem) _userModelItem.TemplateItem; }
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
