/*
 * Connects one tool strip button to one action: a click runs the action, and the button's enabled
 * state follows the action's EnabledChanged event. Failures while running go to the registered
 * error notification service, or are rethrown when no such service is found.
 */
using System;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.Framework.Services;

namespace Lorvivo.XmlDataEntry.Framework.Actions
{
    class ToolStripButtonUI : IActionUI
    {
        readonly IAction _action;
        readonly ToolStripButton _control;

        public ToolStripButtonUI(ToolStripButton control, IAction action)
        {
            _control = control;
            _action = action;
            _control.Click += OnControlClick;
            // Enabled state is copied once here, since later changes arrive only through
            // EnabledChanged.
            _control.Enabled = _action.Enabled;
            _action.EnabledChanged += OnActionEnabledChanged;
        }

        ~ToolStripButtonUI()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscribing drops the action's reference to this adapter and stops clicks from running
        /// the action; without Dispose both links stay.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (disposing)
            {
                _control.Click -= OnControlClick;
                _action.EnabledChanged -= OnActionEnabledChanged;
            }
        }

        public bool Enabled
        {
            get { return _control.Enabled; }
            set { _control.Enabled = value; }
        }

        void OnControlClick(object sender, EventArgs e)
        {
            try
            {
                _action.Execute();
            }
            catch (Exception ex)
            {
                IErrorNotifyService notifyService =
                    (IErrorNotifyService)TypeManager.Instance.GetService(typeof(IErrorNotifyService));

                if (notifyService != null)
                {
                    // The wrapper names the action's concrete type and keeps the original
                    // exception as InnerException.
                    notifyService.NotifyError(
                        new Exception(
                            string.Format("An error occured while executing the {0} action", _action.GetType().Name),
                            ex));
                }
                else
                {
                    throw;
                }
            }
        }

        void OnActionEnabledChanged(object sender, EventArgs e)
        {
            Enabled = _action.Enabled;
        }
    }
}
