/*
 * Lays out field rows as a single-column TableLayoutPanel that grows one row per control and
 * scrolls. It uses the same batching as the flow layout: Prepare starts a cache that AddControl
 * fills, and Commit adds the cached rows under one layout suspension. All additions go through
 * InternalAddControl, which widens each row to the screen's working area first. ClearControls
 * disposes the rows, logs each one through the application trace source, and resets the table to
 * its starting shape.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows.Forms;

using Lorvivo.XmlDataEntry.Framework.Services;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.Tracing.App;
using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Controls
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public partial class TableLayoutContentContainer : UserControl, ILayoutControl
    {
        private List<DataInputContainerControl> _prepareCache;
        private TraceSource _trace;
        
        public TableLayoutContentContainer()
        {
            InitializeComponent();
            // Discards the designer's two-by-two layout so the table starts empty with one column
            // and gains rows only as controls are added.
            _layoutPanel.Controls.Clear();
            _layoutPanel.RowStyles.Clear();
            _layoutPanel.RowCount = 0;
            _layoutPanel.ColumnCount = 1;
            _layoutPanel.GrowStyle = TableLayoutPanelGrowStyle.AddRows;
            _layoutPanel.AutoScroll = true;
            _trace = TypeManager.Instance.SafeInvoke<ITraceService, TraceSource>(s => s[TraceSources.ApplicationSource]);
        }


        /// <summary>
        /// Only rows that have an error and non-empty input are listed, the same test that makes
        /// UpdateStatus show '✘'; empty required fields, which show 'Required', are left out.
        /// </summary>
        public IList<DataInputContainerControl> ErroredControls
        {
            get
            {
                List<DataInputContainerControl> erroredControls = new List<DataInputContainerControl>();
                foreach (DataInputContainerControl control in _layoutPanel.Controls)
                {
                    if (control.InnerControl.Error != null && control.InnerControl.UserInput != null
               && control.InnerControl.UserInput != string.Empty && control.InnerControl.UserInput != SchemaEnumerationItem.Empty)
                    {
                        erroredControls.Add(control);
                    }
                }
                return erroredControls;
            }
        }

        /// <summary>
        /// A null item selects the first row; otherwise the first row bound to the item is
        /// selected. An item with no row, or an empty table, selects nothing.
        /// </summary>
        public void SelectItem(UserDocumentModelItem selectedItem)
        {
            if (_layoutPanel.Controls.Count > 0)
            {
                if (selectedItem == null)
                {
                    _layoutPanel.Controls[0].Select();
                }
                else
                {
                    foreach (DataInputContainerControl control in _layoutPanel.Controls)
                    {
                        if (control.UserDocumentItem == selectedItem)
                        {
                            control.Select();
                            break;
                        }
                    }
                }
            }
        }

        public int IndexOf(DataInputContainerControl control)
        {
            return _layoutPanel.Controls.GetChildIndex(control);
        }

        /// <summary>
        /// Keeps scanning after a match, so the last matching row wins; -1 means no row edits the
        /// item.
        /// </summary>
        public int IndexOf(UserDocumentModelItem userDocumentModelItem)
        {
            int index = -1;
            foreach (DataInputContainerControl control in _layoutPanel.Controls)
            {
                if (control.UserDocumentItem == userDocumentModelItem)
                {
                    index = _layoutPanel.Controls.GetChildIndex(control);
                }
            }
            return index;
        }
        public void AddControl(DataInputContainerControl control)
        {
            if (_prepareCache != null)
            {
                _prepareCache.Add(control);
            }
            else
            {
                InternalAddControl(control);
            }
        }

        /// <summary>
        /// Adds the row at the end, then moves it to the index.
        /// </summary>
        public void InsertControl(int index, DataInputContainerControl control)
        {
            InternalAddControl(control);
            _layoutPanel.Controls.SetChildIndex(control, index);
        }

        public void RemoveControl(int index)
        {
            _layoutPanel.Controls.RemoveAt(index);
        }

        /// <summary>
        /// The children are copied with ToList before the loop, so disposing a row does not change
        /// the collection being enumerated. The trace line casts every child to
        /// DataInputContainerControl and reads its InnerControl type, so each child must be such a
        /// row with an inner control.
        /// </summary>
        public void ClearControls()
        {
            _layoutPanel.SuspendLayout();
            foreach (Control control in _layoutPanel.Controls.Cast<Control>().ToList())
            {
                _trace.TraceEvent(TraceEventType.Verbose, 0, "ClearControls: Dispose {0} ({1})", control.GetType().Name
               , ((DataInputContainerControl)control).InnerControl.GetType().Name);
                control.Dispose();
            }
            _layoutPanel.Controls.Clear();
            // Resets rows and columns to the constructor's shape: no rows and one column.
            _layoutPanel.RowStyles.Clear();
            _layoutPanel.RowCount = 0;
            _layoutPanel.ColumnCount = 1;
            _layoutPanel.ResumeLayout();
        }

        public void Prepare()
        {
            _prepareCache = new List<DataInputContainerControl>();
        }

        /// <summary>
        /// Cached rows are added in order, and each is widened like any other. Clearing the cache
        /// ends batching, so later AddControl calls add rows at once.
        /// </summary>
        public void Commit()
        {
            _layoutPanel.SuspendLayout();
            if (_prepareCache != null)
            {
                for (int i = 0; i < _prepareCache.Count; i++)
                {
                    DataInputContainerControl control = _prepareCache[i];
                    InternalAddControl(control);
                }

                _prepareCache = null;
            }
            _layoutPanel.ResumeLayout();
        }

        /// <summary>
        /// The row is widened to the working area of the screen that shows this container before it
        /// is added; for example, on a 1920-pixel-wide working area each row becomes 1920 pixels
        /// wide.
        /// </summary>
        private void InternalAddControl(Control control)
        {
            control.Width =Screen.GetWorkingArea(this).Width;
            _layoutPanel.Controls.Add(control);
        }
    }
}
