using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.UserDocumentModel;
using CollectionChangedEventArgs = Lorvivo.XmlDataEntry.UserDocumentModel.CollectionChangedEventArgs;

namespace Lorvivo.XmlDataEntry.Controls
{
    /// <summary>
    /// The detail pane: a row per field of the group chosen in the tree, then an "Add a new ..."
    /// link per child group the schema still lets it add. Rows and links follow the group's Items.
    /// </summary>
    public partial class DetailControl : UserControl
    {
        private DocumentManager _documentManager;
        private UserDocumentModelItem _userDocumentModelItem;
        private UserDocumentModelItem _selectedItem;

        public DetailControl()
        {
            InitializeComponent();
        }

        public DocumentManager DocumentManager
        {
            get { return _documentManager; }
            set { _documentManager = value; }
        }

        /// <summary>
        /// The group whose fields are shown; null clears the pane. Assigning the same group again
        /// keeps the rows as they are.
        /// </summary>
        public UserDocumentModelItem UserDocumentModelItem
        {
            get { return _userDocumentModelItem; }
            set
            {
                if (!ReferenceEquals(value, _userDocumentModelItem))
                {
                    if (_userDocumentModelItem != null)
                    {
                        _userDocumentModelItem.Items.CollectionChanged -= ItemsChanged;
                    }
                    _userDocumentModelItem = value;
                    if (_userDocumentModelItem != null)
                    {
                        _userDocumentModelItem.Items.CollectionChanged += ItemsChanged;
                    }
                    Rebuild();
                }
            }
        }

        /// <summary>
        /// Setting a field of the shown group focuses its row; null focuses the first row.
        /// </summary>
        public UserDocumentModelItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                _selectedItem = value;
                LayoutControl.SelectItem(value);
            }
        }

        private ILayoutControl LayoutControl
        {
            get { return _contentContainer; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (_userDocumentModelItem != null)
                {
                    _userDocumentModelItem.Items.CollectionChanged -= ItemsChanged;
                }
            }
            base.Dispose(disposing);
        }

        private static bool IsField(UserDocumentModelItem item)
        {
            return item.TemplateItem.Items.Count == 0;
        }

        private static DataInputContainerControl CreateRow(UserDocumentModelItem item)
        {
            DataInputContainerControl row = new DataInputContainerControl();
            row.UserDocumentItem = item;
            return row;
        }

        /// <summary>
        /// Replaces every row (ClearControls disposes the old ones) and the links.
        /// </summary>
        private void Rebuild()
        {
            LayoutControl.ClearControls();
            if (_userDocumentModelItem != null)
            {
                LayoutControl.Prepare();
                foreach (UserDocumentModelItem item in _userDocumentModelItem.Items)
                {
                    if (IsField(item))
                    {
                        LayoutControl.AddControl(CreateRow(item));
                    }
                }
                LayoutControl.Commit();
            }
            RefreshLinks();
        }

        /// <summary>
        /// One link per child group template that has room for another occurrence, in schema order.
        /// </summary>
        private void RefreshLinks()
        {
            _linksPanel.SuspendLayout();
            foreach (Control link in _linksPanel.Controls.Cast<Control>().ToList())
            {
                link.Dispose();
            }
            if (_userDocumentModelItem != null)
            {
                foreach (ITemplateModelItem childTemplate in _userDocumentModelItem.TemplateItem.Items)
                {
                    if (childTemplate.Items.Count > 0 && _userDocumentModelItem.CanAdd(childTemplate))
                    {
                        _linksPanel.Controls.Add(new AddElementButton(_userDocumentModelItem, childTemplate));
                    }
                }
            }
            _linksPanel.ResumeLayout();
        }

        /// <summary>
        /// An added field gets its row at its place among the rows. A removal is raised before the
        /// item leaves, and the rows (subscribed to the same event) are still being told of it, so
        /// the rebuild is posted to run once the removal is done. Without a handle nothing is on
        /// screen and nothing is posted.
        /// </summary>
        private void ItemsChanged(object sender, CollectionChangedEventArgs e)
        {
            switch (e.ChangeType)
            {
                case CollectionChangedEventArgs.ChangeTypes.ItemAdded:
                    UserDocumentModelItem added = _userDocumentModelItem.Items[e.Index];
                    if (IsField(added))
                    {
                        int rowIndex = 0;
                        for (int i = 0; i < e.Index; i++)
                        {
                            if (IsField(_userDocumentModelItem.Items[i]))
                            {
                                rowIndex++;
                            }
                        }
                        LayoutControl.InsertControl(rowIndex, CreateRow(added));
                    }
                    RefreshLinks();
                    break;
                case CollectionChangedEventArgs.ChangeTypes.ItemRemoved:
                case CollectionChangedEventArgs.ChangeTypes.Clear:
                    if (IsHandleCreated)
                    {
                        BeginInvoke((MethodInvoker)RebuildAfterRemoval);
                    }
                    break;
                default:
                    RefreshLinks();
                    break;
            }
        }

        private void RebuildAfterRemoval()
        {
            if (!IsDisposed)
            {
                Rebuild();
            }
        }
    }
}
