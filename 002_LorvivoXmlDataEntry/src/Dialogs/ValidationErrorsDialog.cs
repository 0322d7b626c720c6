/*
 * A dialog that shows schema validation messages through an inner control, which holds the list;
 * the dialog keeps no copy of its own.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Schema;

namespace Lorvivo.XmlDataEntry.Dialogs
{
    /// <summary>
    /// Lists the schema validation messages of the whole record.
    /// </summary>
    public partial class ValidationErrorsDialog : Form
    {
        public ValidationErrorsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both accessors go straight to the inner control, so it exists only after the
        /// constructor's InitializeComponent has run.
        /// </summary>
        public List<ValidationEventArgs> ValidationErrors
        {
            get { return _validationErrorControl.ValidationErrors; }
            set { _validationErrorControl.ValidationErrors = value; }
        }
    }
}
