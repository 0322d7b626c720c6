/*
 * A dialog that lists schema states, one row per state, showing the last URI segment, last update,
 * last successful connection and last connection result. It copies the rows to the clipboard as
 * comma-separated lines that use the full URI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.Schema;

namespace Lorvivo.XmlDataEntry.Dialogs
{
    public partial class SchemaStatusDialog : Form
    {
        IList<SchemaState> _schemaStates;

        public SchemaStatusDialog()
        {
            InitializeComponent();
            // The designer does not wire this button, so the handler is attached here after the
            // controls exist.
            copyToClipboardButton.Click += CopyToClipboardButtonClicked;
        }

        void CopyToClipboardButtonClicked(object sender, EventArgs e)
        {
            StringBuilder builder = new StringBuilder();

            // The cast holds because the list is filled only with SchemaStateItem rows.
            foreach (SchemaStateItem item in _listView.Items)
            {
                builder.AppendLine(string.Format("{0},{1},{2},{3}",
                    item.State.SchemaUri.AbsoluteUri,
                    item.State.LastUpdate,
                    item.State.LastSuccessfulConnection,
                    item.State.LastConnectionResult));
            }

            // The clipboard refuses empty text, so an empty list copies nothing.
            if (builder.Length > 0)
            {
                Clipboard.SetText(builder.ToString());
            }
        }

        public IList<SchemaState> SchemaStates
        {
            get { return _schemaStates; }
            set
            {
                _schemaStates = value;
                // Every assignment rebuilds the rows; assigning null makes the rebuild throw when
                // it enumerates the list.
                OnSchemaStatesChanged();
            }
        }

        void OnSchemaStatesChanged()
        {
            _listView.Items.Clear();

            foreach (SchemaState state in _schemaStates)
            {
                SchemaStateItem item = new SchemaStateItem(_listView, state);
                _listView.Items.Add(item);
            }

            _listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
            // The header pass runs last, so its widths are the ones kept.
            _listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
        }
    }

    class SchemaStateItem : ListViewItem
    {
        SchemaState _state;

        public SchemaStateItem(ListView listView, SchemaState state)
        {
            _state = state;
            ToolTipText = _state.SchemaUri.AbsoluteUri;

            // The last path segment names the row: for a path such as /schemas/order.xsd it is
            // order.xsd, while the tooltip keeps the full URI.
            Text = _state.SchemaUri.Segments.Last();
            SubItems.Add(_state.LastUpdate.ToString());
            SubItems.Add(_state.LastSuccessfulConnection.ToString());
            SubItems.Add(_state.LastConnectionResult);
        }

        public SchemaState State { get { return _state; } }
    }
}
