namespace Lorvivo.XmlDataEntry.Controls
{
    partial class DetailControl
    {
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this._contentContainer = new Lorvivo.XmlDataEntry.Controls.TableLayoutContentContainer();
            this._linksPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            // 
            // _contentContainer
            // 
            this._contentContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._contentContainer.Location = new System.Drawing.Point(0, 0);
            this._contentContainer.Name = "_contentContainer";
            this._contentContainer.Size = new System.Drawing.Size(617, 491);
            this._contentContainer.TabIndex = 0;
            // 
            // _linksPanel
            // 
            this._linksPanel.AutoSize = true;
            this._linksPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this._linksPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._linksPanel.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this._linksPanel.Location = new System.Drawing.Point(0, 491);
            this._linksPanel.Name = "_linksPanel";
            this._linksPanel.Padding = new System.Windows.Forms.Padding(4);
            this._linksPanel.Size = new System.Drawing.Size(617, 24);
            this._linksPanel.TabIndex = 1;
            this._linksPanel.WrapContents = false;
            // 
            // DetailControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._contentContainer);
            this.Controls.Add(this._linksPanel);
            this.Name = "DetailControl";
            this.Size = new System.Drawing.Size(617, 515);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private Lorvivo.XmlDataEntry.Controls.TableLayoutContentContainer _contentContainer;
        private System.Windows.Forms.FlowLayoutPanel _linksPanel;
    }
}
