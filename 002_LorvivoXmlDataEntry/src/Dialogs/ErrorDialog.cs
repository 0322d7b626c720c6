/*
 * A modal error window. Assigning an exception puts its message in the upper read-only box. The
 * lower box gets a one-line classification, followed by a plain-text report of time, machine,
 * message, the inner-exception chain and one stack trace. The same report can be rebuilt and
 * copied to the clipboard. ShowError is the single call that creates, shows and disposes the
 * dialog.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.Framework.Exceptions;

namespace Lorvivo.XmlDataEntry.Dialogs
{
    public partial class ErrorDialog : Form
    {
        Exception _exception;

        public ErrorDialog()
        {
            InitializeComponent();
        }

        public string Message
        {
            get { return _messageTextBox.Text; }
            set { _messageTextBox.Text = value; }
        }

        public Exception Exception
        {
            get { return _exception; }
            set
            {
                _exception = value;
                // Assigning null stores it but leaves the text boxes showing whatever they held
                // before.
                if (_exception != null)
                {
                    OnExceptionChanged();
                }
            }
        }

        public static void ShowError(Exception e)
        {
            // Shown without an owner; the using block disposes the form once the user closes it.
            using (ErrorDialog ed = new ErrorDialog())
            {
                ed.Exception = e;
                ed.ShowDialog();
            }
        }

        void OnExceptionChanged()
        {
            Message = _exception.Message;

            StringBuilder action = new StringBuilder();
            // Any exception that is neither of the two framework types falls through to the third
            // sentence.
            if (_exception is UnexpectedException)
            {
                action.Append("The error occurred to a condition that the developer had not anticipated.");
            }
            else if (_exception is CoverageException)
            {
                action.Append("The error occurred to a condition that is outside of the application's abilities.");
            }
            else
            {
                action.Append("The error occurred to a condition that is beyond the control of the application.");
            }

            action.AppendLine();
            action.AppendLine();

            action.Append(BuildError());

            _actionTextBox.Text = action.ToString();
        }

        void CopyToClipboardClicked(object sender, EventArgs e)
        {
            // The report is rebuilt on each click, so its time stamps are those of the copy, not
            // of when the dialog opened.
            Clipboard.SetText(BuildError().ToString());
        }
        #region Error Building

        /// <summary>
        /// Message is read back from the upper text box, so the report shows that text even when no
        /// exception is set.
        /// </summary>
        StringBuilder BuildError()
        {
            StringBuilder errorBuilder = new StringBuilder();
            errorBuilder.AppendLine("Error Information");
            errorBuilder.AppendLine("=================");
            errorBuilder.AppendLine();
            errorBuilder.AppendFormat("Local Time: {0}", DateTime.Now);
            errorBuilder.AppendLine();
            errorBuilder.AppendFormat("Time Zone: {0}", TimeZone.CurrentTimeZone.StandardName);
            errorBuilder.AppendLine();
            errorBuilder.AppendFormat("UTC: {0}", DateTime.UtcNow);
            errorBuilder.AppendLine();
            errorBuilder.AppendFormat("Workstation: {0}", Environment.MachineName);
            errorBuilder.AppendLine();
            errorBuilder.AppendLine();
            errorBuilder.Append("Message: ");
            errorBuilder.Append(Message);
            errorBuilder.AppendLine();

            if (_exception != null)
            {
                errorBuilder.AppendLine();
                errorBuilder.AppendLine("Exception Information");
                errorBuilder.AppendLine("---------------------");
                errorBuilder.AppendFormat("Exception ({0}): {1}", _exception.GetType().FullName, _exception.Message);

                // The trace kept is the first non-null one, starting with the outer exception and
                // walking inward. Only that single trace is printed, after all inner exceptions
                // are listed.
                Exception current = _exception.InnerException;
                string trace = _exception.StackTrace;

                while (current != null)
                {
                    errorBuilder.AppendLine();
                    errorBuilder.AppendLine();
                    errorBuilder.AppendLine("Inner Exception Information");
                    errorBuilder.AppendLine("---------------------------");
                    errorBuilder.AppendFormat("Exception ({0}: {1})", current.GetType().FullName, current.Message);

                    // An exception that was created but never thrown has no StackTrace, and that
                    // is when an inner one's trace is taken.
                    if (trace == null)
                    {
                        trace = current.StackTrace;
                    }

                    current = current.InnerException;
                }

                if (trace != null)
                {
                    errorBuilder.AppendLine();
                    errorBuilder.AppendLine();
                    errorBuilder.AppendLine("Stack Trace");
                    errorBuilder.AppendLine("-----------");
                    errorBuilder.AppendLine(trace);
                }
            }

            return errorBuilder;
        }
        #endregion
    }
}
