using System.ComponentModel;
using System.Windows.Forms;

namespace Lorvivo.XmlDataEntry.Controls
{
    /// <summary>
    /// The search box above the tree: Enter searches the record for the typed text.
    /// </summary>
    public class SearchControl : UserControl
    {
        private IContainer components = null;
        private TextBox _searchTextBox;

        public SearchControl()
        {
            InitializeComponent();
            _searchTextBox.KeyDown += SearchTextBoxKeyDown;
        }

        /// <summary>
        /// Puts the caret in the box with its text selected, so typing replaces the last search.
        /// </summary>
        public new bool Focus()
        {
            _searchTextBox.SelectAll();
            return _searchTextBox.Focus();
        }

        /// <summary>
        /// An empty text still runs the search, which brings the tree back.
        /// </summary>
        private void SearchTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                ApplicationController.Instance.Search(_searchTextBox.Text);
                e.Handled = e.SuppressKeyPress = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._searchTextBox = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // _searchTextBox
            // 
            this._searchTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._searchTextBox.Location = new System.Drawing.Point(0, 0);
            this._searchTextBox.Name = "_searchTextBox";
            this._searchTextBox.Size = new System.Drawing.Size(163, 20);
            this._searchTextBox.TabIndex = 0;
            // 
            // SearchControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._searchTextBox);
            this.Name = "SearchControl";
            this.Size = new System.Drawing.Size(163, 20);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
