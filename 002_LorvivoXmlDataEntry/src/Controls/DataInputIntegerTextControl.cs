/*
 * Text box for an integer item, limited to the template's MaxLength, that copies each edit into
 * the user-document item. Every text change or validation passes the text through the integer
 * template's ParseValue. It stores the raw text in the item even when parsing fails, keeps the
 * exception in Error and raises ValueUpdated.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Controls
{
    internal sealed class DataInputIntegerTextControl : TextBox, IDataInputControl
    {
        private readonly UserDocumentModelItem _userModelItem;
        private Exception _error;
        public event EventHandler ValueUpdated;

        public DataInputIntegerTextControl(UserDocumentModelItem userModelItem)
        {
            _userModelItem = userModelItem;
            // The template's limit is read once, here, and caps how many characters can be typed.
            MaxLength = TemplateModelItem.MaxLength;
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
            // Parsed with int.Parse in the current culture rather than by the template, so empty
            // or out-of-range text throws FormatException or OverflowException.
            get { return int.Parse(Text); }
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
                // A rejected text stays in the item so the typed characters are kept; Error tells
                // callers it is invalid.
                _userModelItem.Value = Text;
                _error = e;
            }
            OnValueUpdated();
        }

        private IntegerTemplateModelItem TemplateModelItem
        {
            get { return (IntegerTemplateModelItem) _userModelItem.TemplateItem; }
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
