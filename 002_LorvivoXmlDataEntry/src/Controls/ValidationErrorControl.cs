/*
 * Lists schema validation results, one row per ValidationEventArgs, showing its severity and
 * message. Assigning a different list instance rebuilds the rows. Assigning the same instance
 * again does nothing, so changes made inside that list stay hidden until another list is assigned.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml.Schema;

namespace Lorvivo.XmlDataEntry.Controls
{
	public class ValidationErrorControl : UserControl
	{
		private IContainer components;
		private ListView _listView;
		private List<ValidationEventArgs> _validationErrors;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;

		public ValidationErrorControl()
		{
			InitializeComponent();
		}

		public List<ValidationEventArgs> ValidationErrors
		{
			get { return _validationErrors; }
			set
			{
				if(!ReferenceEquals(value, _validationErrors))
				{
					_validationErrors = value;
					OnValidationErrorsChanged();
				}
			}
		}

		private void OnValidationErrorsChanged()
		{
			_listView.Items.Clear();

			// A null list shows as an empty one.
			foreach(var validationError in _validationErrors ?? new List<ValidationEventArgs>())
			{
				var item = new ValidationErrorItem(validationError);
				_listView.Items.Add(item);
			}

			// Columns are resized once to fit their content and then again to fit their headers.
			_listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
			_listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.HeaderSize);
		}


		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this._listView = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// _listView
			// 
			this._listView.BackColor = System.Drawing.SystemColors.Window;
			this._listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2,
            this.columnHeader1});
			this._listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._listView.Location = new System.Drawing.Point(0, 0);
			this._listView.Name = "_listView";
			this._listView.Size = new System.Drawing.Size(649, 354);
			this._listView.TabIndex = 0;
			this._listView.UseCompatibleStateImageBehavior = false;
			this._listView.View = System.Windows.Forms.View.Details;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Message";
			this.columnHeader1.Width = 406;
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Severity";
			// 
			// ValidationErrorControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._listView);
			this.Name = "ValidationErrorControl";
			this.Size = new System.Drawing.Size(649, 354);
			this.ResumeLayout(false);

		}
		#endregion
	}

	internal class ValidationErrorItem : ListViewItem
	{
		private readonly ValidationEventArgs _errorArgs;

		public ValidationErrorItem(ValidationEventArgs errorArgs)
		{
			_errorArgs = errorArgs;
			// The severity goes in the row's main text, which is the first column, and the message
			// goes in the second column.
			Text = errorArgs.Severity.ToString();
			SubItems.Add(errorArgs.Message);
		}
	}
}
