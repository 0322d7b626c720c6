/*
 * A check box bound to one boolean item of the user document. Each change of its checked state is
 * parsed by the item's boolean template, stored on the item as "true" or "false", and announced
 * through ValueUpdated. A parse failure is kept in Error rather than thrown.
 */
using System;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Controls
{
    internal sealed class DataInputBooleanCheckBoxControl : CheckBox, IDataInputControl
    {
        Exception _error;
        UserDocumentModelItem _userModelItem;

        public DataInputBooleanCheckBoxControl(UserDocumentModelItem userModelItem)
        {
            _userModelItem = userModelItem;
        }

        public event EventHandler ValueUpdated;

        public Exception Error
        {
            get { return _error; }
        }

        public object UserInput
        {
            get { return Value; }
        }

        public object Value
        {
            get { return Checked; }
            // Convert.ToBoolean accepts a bool or a "true"/"false" string, turns null into false
            // and throws on other text.
            set { Checked = Convert.ToBoolean(value); }
        }

        protected override void OnCheckedChanged(EventArgs e)
        {
            TryUpdateValue();
            base.OnCheckedChanged(e);
        }

        /// <summary>
        /// The value is written to the item whether or not parsing succeeds; only Error tells the
        /// two apart, and the next change that parses clears it.
        /// </summary>
        void TryUpdateValue()
        {
            try
            {
                TemplateModelItem.ParseValue(Checked ? "true" : "false");
                _userModelItem.Value = Checked ? "true" : "false";
                _error = null;
            }
            catch (Exception ex)
            {
                _userModelItem.Value = Checked ? "true" : "false";
                _error = ex;
            }
            OnValueUpdated();
        }

        /// <summary>
        /// The cast throws if the item's template is not a boolean template.
        /// </summary>
        BooleanTemplateModelItem TemplateModelItem
        {
            get { return (BooleanTemplateModelItem)_userModelItem.TemplateItem; }
        }

        void OnValueUpdated()
        {
            if (ValueUpdated != null)
            {
                ValueUpdated(this, EventArgs.Empty);
            }
        }

        event EventHandler IDataInputControl.SizeChanged
        {
            add { base.SizeChanged += value; }
            remove { base.SizeChanged -= value; }
        }

        int IDataInputControl.Height
        {
            get { return base.Height; }
        }
    }
}
