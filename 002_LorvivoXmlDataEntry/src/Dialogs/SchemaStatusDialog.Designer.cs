namespace Lorvivo.XmlDataEntry.Dialogs
{
    partial class SchemaStatusDialog
    {
        System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SchemaStatusDialog));
            this.panel1 = new System.Windows.Forms.Panel();
            this.copyToClipboardButton = new System.Windows.Forms.Button();
            this.mOkButton = new System.Windows.Forms.Button();
            this._listView = new System.Windows.Forms.ListView();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.localDateColumn = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.copyToClipboardButton);
            this.panel1.Controls.Add(this.mOkButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 296);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(542, 40);
            this.panel1.TabIndex = 0;
            // 
            // copyToClipboardButton
            // 
            this.copyToClipboardButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.copyToClipboardButton.Location = new System.Drawing.Point(328, 8);
            this.copyToClipboardButton.Name = "copyToClipboardButton";
            this.copyToClipboardButton.Size = new System.Drawing.Size(130, 23);
            this.copyToClipboardButton.TabIndex = 3;
            this.copyToClipboardButton.Text = "Copy to Clipboard";
            this.copyToClipboardButton.UseVisualStyleBackColor = true;
            // 
            // mOkButton
            // 
            this.mOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOkButton.Location = new System.Drawing.Point(464, 7);
            this.mOkButton.Name = "mOkButton";
            this.mOkButton.Size = new System.Drawing.Size(75, 23);
            this.mOkButton.TabIndex = 2;
            this.mOkButton.Text = "Ok";
            this.mOkButton.UseVisualStyleBackColor = true;
            // 
            // _listView
            // 
            this._listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.localDateColumn,
            this.columnHeader3,
            this.columnHeader4});
            this._listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this._listView.Location = new System.Drawing.Point(0, 0);
            this._listView.Name = "_listView";
            this._listView.ShowItemToolTips = true;
            this._listView.Size = new System.Drawing.Size(542, 296);
            this._listView.TabIndex = 1;
            this._listView.UseCompatibleStateImageBehavior = false;
            this._listView.View = System.Windows.Forms.View.Details;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Uri";
            // 
            // localDateColumn
            // 
            this.localDateColumn.Text = "Local Date";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Last Connection";
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Result";
            // 
            // SchemaStatusDialog
            // 
            this.AcceptButton = this.mOkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(542, 336);
            this.Controls.Add(this._listView);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "SchemaStatusDialog";
            this.Text = "Schema Information";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        System.Windows.Forms.Panel panel1;
        System.Windows.Forms.Button copyToClipboardButton;
        System.Windows.Forms.Button mOkButton;
        System.Windows.Forms.ListView _listView;
        System.Windows.Forms.ColumnHeader columnHeader1;
        System.Windows.Forms.ColumnHeader localDateColumn;
        System.Windows.Forms.ColumnHeader columnHeader3;
        System.Windows.Forms.ColumnHeader columnHeader4;
    }
}
