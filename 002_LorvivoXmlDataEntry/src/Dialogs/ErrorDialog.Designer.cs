namespace Lorvivo.XmlDataEntry.Dialogs
{
    partial class ErrorDialog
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorDialog));
            this.mButtonPanel = new System.Windows.Forms.Panel();
            this.copyToClipboardButton = new System.Windows.Forms.Button();
            this.mOkButton = new System.Windows.Forms.Button();
            this._messageTextBox = new System.Windows.Forms.TextBox();
            this._actionTextBox = new System.Windows.Forms.TextBox();
            this.mButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // mButtonPanel
            // 
            this.mButtonPanel.Controls.Add(this.copyToClipboardButton);
            this.mButtonPanel.Controls.Add(this.mOkButton);
            this.mButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mButtonPanel.Location = new System.Drawing.Point(0, 344);
            this.mButtonPanel.Name = "mButtonPanel";
            this.mButtonPanel.Size = new System.Drawing.Size(477, 30);
            this.mButtonPanel.TabIndex = 0;
            // 
            // copyToClipboardButton
            // 
            this.copyToClipboardButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.copyToClipboardButton.Location = new System.Drawing.Point(266, 4);
            this.copyToClipboardButton.Name = "copyToClipboardButton";
            this.copyToClipboardButton.Size = new System.Drawing.Size(130, 23);
            this.copyToClipboardButton.TabIndex = 1;
            this.copyToClipboardButton.Text = "Copy to Clipboard";
            this.copyToClipboardButton.UseVisualStyleBackColor = true;
            this.copyToClipboardButton.Click += new System.EventHandler(this.CopyToClipboardClicked);
            // 
            // mOkButton
            // 
            this.mOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOkButton.Location = new System.Drawing.Point(402, 3);
            this.mOkButton.Name = "mOkButton";
            this.mOkButton.Size = new System.Drawing.Size(75, 23);
            this.mOkButton.TabIndex = 0;
            this.mOkButton.Text = "Ok";
            this.mOkButton.UseVisualStyleBackColor = true;
            // 
            // _messageTextBox
            // 
            this._messageTextBox.Dock = System.Windows.Forms.DockStyle.Top;
            this._messageTextBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._messageTextBox.Location = new System.Drawing.Point(0, 0);
            this._messageTextBox.Multiline = true;
            this._messageTextBox.Name = "_messageTextBox";
            this._messageTextBox.ReadOnly = true;
            this._messageTextBox.Size = new System.Drawing.Size(477, 96);
            this._messageTextBox.TabIndex = 1;
            this._messageTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // _actionTextBox
            // 
            this._actionTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this._actionTextBox.Font = new System.Drawing.Font("Courier New", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._actionTextBox.Location = new System.Drawing.Point(0, 96);
            this._actionTextBox.Multiline = true;
            this._actionTextBox.Name = "_actionTextBox";
            this._actionTextBox.ReadOnly = true;
            this._actionTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this._actionTextBox.Size = new System.Drawing.Size(477, 248);
            this._actionTextBox.TabIndex = 2;
            // 
            // ErrorDialog
            // 
            this.AcceptButton = this.mOkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mOkButton;
            this.ClientSize = new System.Drawing.Size(477, 374);
            this.Controls.Add(this._actionTextBox);
            this.Controls.Add(this._messageTextBox);
            this.Controls.Add(this.mButtonPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ErrorDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Error";
            this.mButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        System.Windows.Forms.Panel mButtonPanel;
        System.Windows.Forms.Button mOkButton;
        System.Windows.Forms.TextBox _messageTextBox;
        System.Windows.Forms.TextBox _actionTextBox;
        System.Windows.Forms.Button copyToClipboardButton;
    }
}
