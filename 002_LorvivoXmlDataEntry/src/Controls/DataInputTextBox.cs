/*
 * Edits a text field of the user document in a TextBox, which becomes multi-line when the
 * template's hint asks for more than one line. Every text change writes the text into the model,
 * even if the template's parser rejects it. The rejection is kept as Error and ValueUpdated is
 * raised, so the hosting row can show the status.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Controls
{
    internal sealed class DataInputTextBox : TextBox, IDataInputControl
    {
        private readonly UserDocumentModelItem _userModelItem;
        private Exception _error;

        public event EventHandler ValueUpdated;

        public DataInputTextBox(UserDocumentModelItem userModelItem)
        {
            _userModelItem = userModelItem;
            // The length limit is taken from the text template that the TemplateModelItem property
            // returns.
            MaxLength = TemplateModelItem.MaxLength;
            if (_userModelItem.TemplateItem.Hint != null)
            {
                int multiline = _userModelItem.TemplateItem.Hint.Multiline;
                if (multiline > 1)
                {
                    Multiline = true;
                    using (Graphics g = CreateGraphics())
                    {
                        SizeF stringSize = g.MeasureString("A", Font);
                        // Height is the measured line height times the line count plus half a
                        // line; for example, a 13-pixel line and a hint of 3 give (int)(39 + 6.5)
                        // = 45.
                        Height = (int)(stringSize.Height * multiline + (stringSize.Height / 2f));
                    }
                    ScrollBars = ScrollBars.Vertical;
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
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
            get
            {
                return Text;
            }
            // Convert.ToString turns null into an empty string. Setting Text already raises
            // OnTextChanged when the text differs; the explicit call also covers assigning an
            // unchanged text.
            set
            {
                Text = Convert.ToString(value);
                TryUpdateValue();
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            TryUpdateValue();
            base.OnTextChanged(e);
        }

        /// <summary>
        /// The text is parsed again when focus leaves, so Error reflects the final text even if
        /// nothing changed.
        /// </summary>
        protected override void OnValidating(CancelEventArgs e)
        {
            TryUpdateValue();
            base.OnValidating(e);
        }

        /// <summary>
        /// ParseValue only validates here; its result is discarded and the raw text is stored
        /// either way, so the model keeps invalid input while Error holds the reason.
        /// </summary>
        private void TryUpdateValue()
        {
            try
            {
                TemplateModelItem.ParseValue(Text);
                _userModelItem.Value = Text;
                _error = null;
            }
            catch (Exception tempError)
            {
                _userModelItem.Value = Text;
                _error = tempError;
            }

            OnValueUpdated();
        }

        private TextTemplateModelItem TemplateModelItem
        {
            get { return (TextTemplateModelItem)_userModelItem.TemplateItem; }
        }

        private void OnValueUpdated()
        {
            var handler = ValueUpdated;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Forwards the interface event to the TextBox's own SizeChanged, which is what the hosting
        /// row subscribes to.
        /// </summary>
        event EventHandler IDataInputControl.SizeChanged
        {
            add { SizeChanged += value; }
            remove { SizeChanged -= value; }
        }

        int IDataInputControl.Height => Height;
    }
}
