/*
 * Binds actions to tool strip menu items and buttons by wrapping each control in a matching UI
 * adapter. It owns those adapters until it is disposed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Lorvivo.XmlDataEntry.Framework.Actions
{
    class ActionManager : IActionManager
    {
        readonly List<IActionUI> _actions;

        public ActionManager()
        {
            _actions = new List<IActionUI>();
        }

        ~ActionManager()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Adapters are disposed only on the explicit path; the finalizer reaches here with false
        /// and does nothing, since the adapters are managed objects.
        /// </summary>
        void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (IActionUI action in _actions)
                {
                    action.Dispose();
                }

                // Clearing means a repeated Dispose finds no adapters to dispose twice.
                _actions.Clear();
            }
        }

        /// <summary>
        /// Controls of any other type are ignored without an error.
        /// </summary>
        public void RegisterControl(object control, IAction action)
        {
            if (control is ToolStripMenuItem)
            {
                _actions.Add(new ToolStripMenuItemUI((ToolStripMenuItem)control, action));
                return;
            }

            if (control is ToolStripButton)
            {
                _actions.Add(new ToolStripButtonUI((ToolStripButton)control, action));
                return;
            }
        }

        public void RegisterControls(IEnumerable<object> controls, IAction action)
        {
            foreach (object control in controls)
            {
                RegisterControl(control, action);
            }
        }
    }
}
