namespace Lorvivo.XmlDataEntry.Dialogs
{
    partial class ValidationErrorsDialog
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
            this._validationErrorControl = new Lorvivo.XmlDataEntry.Controls.ValidationErrorControl();
            this.mButtonPanel = new System.Windows.Forms.Panel();
            this.mOkButton = new System.Windows.Forms.Button();
            this.mButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _validationErrorControl
            // 
            this._validationErrorControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this._validationErrorControl.Location = new System.Drawing.Point(0, 0);
            this._validationErrorControl.Name = "_validationErrorControl";
            this._validationErrorControl.Size = new System.Drawing.Size(649, 354);
            this._validationErrorControl.TabIndex = 0;
            // 
            // mButtonPanel
            // 
            this.mButtonPanel.Controls.Add(this.mOkButton);
            this.mButtonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.mButtonPanel.Location = new System.Drawing.Point(0, 354);
            this.mButtonPanel.Name = "mButtonPanel";
            this.mButtonPanel.Size = new System.Drawing.Size(649, 30);
            this.mButtonPanel.TabIndex = 1;
            // 
            // mOkButton
            // 
            this.mOkButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.mOkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mOkButton.Location = new System.Drawing.Point(571, 3);
            this.mOkButton.Name = "mOkButton";
            this.mOkButton.Size = new System.Drawing.Size(75, 23);
            this.mOkButton.TabIndex = 0;
            this.mOkButton.Text = "Ok";
            this.mOkButton.UseVisualStyleBackColor = true;
            // 
            // ValidationErrorsDialog
            // 
            this.AcceptButton = this.mOkButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.mOkButton;
            this.ClientSize = new System.Drawing.Size(649, 384);
            this.Controls.Add(this._validationErrorControl);
            this.Controls.Add(this.mButtonPanel);
            this.Name = "ValidationErrorsDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Validation Errors";
            this.mButtonPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

        Lorvivo.XmlDataEntry.Controls.ValidationErrorControl _validationErrorControl;
        System.Windows.Forms.Panel mButtonPanel;
        System.Windows.Forms.Button mOkButton;
    }
}
