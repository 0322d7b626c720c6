/*
 * Lays out field rows in a FlowLayoutPanel behind the ILayoutControl operations. Between Prepare
 * and Commit, AddControl only collects rows, and Commit adds them all inside a single
 * SuspendLayout/ResumeLayout pair; outside that window, rows are added at once. Indexes are
 * positions in the panel's child collection.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Controls
{
    public partial class FlowLayoutContentContainer : UserControl, ILayoutControl
    {
        /// <summary>
        /// Non-null only between Prepare and Commit; its presence is what makes AddControl defer.
        /// </summary>
        private List<DataInputContainerControl> _prepareCache;

        public FlowLayoutContentContainer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Lists every row whose inner control reports an Error, including those where nothing was
        /// typed. Each child must be a row with an inner control.
        /// </summary>
        public IList<DataInputContainerControl> ErroredControls
        {
            get
            {
                List<DataInputContainerControl> erroredControls = new List<DataInputContainerControl>();
                foreach (DataInputContainerControl control in _layoutPanel.Controls)
                {
                    if (control.InnerControl.Error != null)
                    {
                        erroredControls.Add(control);
                    }
                }
                return erroredControls;
            }
        }

        public void SelectItem(UserDocumentModelItem selectedItem)
        {
        }

        public int IndexOf(DataInputContainerControl control)
        {
            return _layoutPanel.Controls.GetChildIndex(control);
        }

        /// <summary>
        /// The loop does not stop at a match, so the index of the last matching row is returned, or
        /// -1 if none matches.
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
                _layoutPanel.Controls.Add(control);
            }
        }

        /// <summary>
        /// The row is appended first and then moved to the requested position; for example, with
        /// three rows, inserting at 1 leaves it second and shifts the old second and third rows
        /// down.
        /// </summary>
        public void InsertControl(int index, DataInputContainerControl control)
        {
            _layoutPanel.Controls.Add(control);
            _layoutPanel.Controls.SetChildIndex(control, index);
        }

        public void RemoveControl(int index)
        {
            _layoutPanel.Controls.RemoveAt(index);
        }

        public void ClearControls()
        {
            _layoutPanel.Controls.Clear();
        }

        public void Prepare()
        {
            _prepareCache = new List<DataInputContainerControl>();
        }

        /// <summary>
        /// Adds cached rows in the order they were collected. Clearing the cache ends batching, so
        /// later AddControl calls add directly. Without an earlier Prepare, this only suspends and
        /// resumes layout.
        /// </summary>
        public void Commit()
        {
            _layoutPanel.SuspendLayout();
            if (_prepareCache != null)
            {
                for (int i = 0; i < _prepareCache.Count; i++)
                {
                    DataInputContainerControl control = _prepareCache[i];
                    _layoutPanel.Controls.Add(control);
                }

                _prepareCache = null;
            }
            _layoutPanel.ResumeLayout();
        }
    }
}
