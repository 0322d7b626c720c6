/*
 * Hosts the main editing window. The left pane holds a search box over a tree of the user
 * document, and a search result list can take the tree's place. The right pane shows details for
 * the selected item. A DocumentManager must be assigned after construction; its
 * UserDocumentChanged event rebinds the tree, subscribes to the model's validity and dirty events,
 * and refreshes the title and status bar. Tree selection flows into the detail control, the status
 * labels open dialogs for validation errors and schema states, and menu items are bound to action
 * objects through the action manager service. The form also serves as the status-notify service by
 * forwarding to a whirlygig item in the status strip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Schema;
using Lorvivo.XmlDataEntry.Actions;
using Lorvivo.XmlDataEntry.Configuration;
using Lorvivo.XmlDataEntry.Controls;
using Lorvivo.XmlDataEntry.Dialogs;
using Lorvivo.XmlDataEntry.Framework.Actions;
using Lorvivo.XmlDataEntry.Framework.Services;
using Lorvivo.XmlDataEntry.Schema;
using Lorvivo.XmlDataEntry.UserDocumentModel;
using Lorvivo.XmlDataEntry.Properties;

namespace Lorvivo.XmlDataEntry
{
	public class MainForm : Form, IStatusNotifyService
	{
		/// <summary>
		/// Created and inserted only at run time; it stays null when the designer hosts the form.
		/// </summary>
		private readonly ToolStripWhirlygigItem _toolStripWhirlygigItem;
		private DocumentManager _documentManager;
		/// <summary>
		/// Days allowed since the schema manager's last successful connection before the status bar
		/// reports schemas as out of date.
		/// </summary>
		private readonly int _connectionFailureGraceWindowDays;

		private IContainer components;
		private ToolStripContainer toolStripContainer1;
		private StatusStrip _statusStrip;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem fileToolStripMenuItem;
		private ToolStripMenuItem _exitToolStripMenuItem;
		private SplitContainer splitContainer1;
		private UserDocumentTreeControl _userDocumentTreeControl;
		private DetailControl _detailControl;
		private ToolStripStatusLabel _validityStatusLabel;
		private ToolStripMenuItem helpToolStripMenuItem;
		private ToolStripMenuItem _informationAboutThisRecordMenuItem;
		private ToolStripMenuItem _saveFileMenuItem;
		private ToolStripSeparator toolStripMenuItem1;
		private ToolStripMenuItem _openFileMenuItem;
		private ToolStripMenuItem _submittingDataMenuItem;
		private SearchControl _searchControl;
		private SplitContainer splitContainer2;
		private SearchResultsControl _searchResultsControl;
		private ToolStripStatusLabel _schemaUpdateStatusStatusLabel;
		private ToolStripMenuItem _findItemMenuItem;
		private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem saveAsToolStripMenuItem;
		private ContextMenuStrip contextMenuStrip1;
		private ToolStripMenuItem deleteToolStripMenuItem;

		public MainForm()
		{
			this.InitializeComponent();
			_userDocumentTreeControl.CustomMouseUpEvent += _userDocumentTreeControl_CustomMouseUpEvent;
			// Everything below needs runtime services and configuration, so it is skipped when the
			// form is opened in the designer.
			if (!(LicenseManager.UsageMode == LicenseUsageMode.Designtime))
			{
				this._toolStripWhirlygigItem = new ToolStripWhirlygigItem();
				// Index 0 puts it left of the schema and validity labels, and Spring lets it take
				// the spare width.
				this._statusStrip.Items.Insert(0, this._toolStripWhirlygigItem);
				this._toolStripWhirlygigItem.Spring = true;
				this._toolStripWhirlygigItem.TextAlign = ContentAlignment.MiddleLeft;
				this._toolStripWhirlygigItem.AutoSize = false;
				this.RegisterActions();
				this._userDocumentTreeControl.SelectedItemChanged += this.SelectedItemChanged;
				this._schemaUpdateStatusStatusLabel.Click += this.SchemaUpdateStatusStatusLabelClick;
				this._validityStatusLabel.Click += this.ValidityStatusLabelClicked;
				// Starts with the tree visible and the search results panel collapsed.
				this.HideSearchResults();
				this._userDocumentTreeControl.Select();
				this._connectionFailureGraceWindowDays = GeneralSection.Settings.UI.ConnectionFailureGraceWindowDays;
				// An unset or zero setting falls back to a 7-day window.
				if (this._connectionFailureGraceWindowDays == 0)
					this._connectionFailureGraceWindowDays = 7;
				// The Help menu shows only when both the record and field help settings are
				// non-empty.
				if (!string.IsNullOrEmpty(RecordSection.Settings.Help.Record) && !string.IsNullOrEmpty(RecordSection.Settings.Help.Field))
				{
					helpToolStripMenuItem.Visible = true;
				}
				else
				{
					helpToolStripMenuItem.Visible = false;
				}
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Runs before the disposing check, so working files are cleared on every call to this
			// method.
			new Purge().ClearDown();
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				// Detaches the tree selection handler and the manager's change handler, but only
				// when a document manager was set.
				if (this._documentManager != null)
				{
					this._userDocumentTreeControl.SelectedItemChanged -= this.SelectedItemChanged;
					this._documentManager.UserDocumentChanged -= this.UserDocumentChanged;
				}
			}
			base.Dispose(disposing);
		}

		public DocumentManager DocumentManager
		{
			get { return this._documentManager; }
			set
			{
				// Assigning the same instance again is a no-op, so UserDocumentChanged is not
				// subscribed twice to one manager.
				if (!ReferenceEquals(value, this._documentManager))
				{
					this._documentManager = value;
					this.OnDocumentManagerChanged();
				}
			}
		}


		public UserDocumentModelItem SelectedItem
		{
			get { return this._userDocumentTreeControl.SelectedItem;}
		}

		/// <summary>
		/// An item whose template has no child items is a field shown in the detail pane. The tree
		/// selects its parent and, with focus, the detail control selects the field. Any other item
		/// is selected directly in the tree and, with focus, the detail selection is cleared.
		/// </summary>
		public void SelectItem(UserDocumentModelItem userDocumentModelItem, bool focus)
		{
			if (userDocumentModelItem.TemplateItem.Items.Count == 0)
			{
				this._userDocumentTreeControl.SelectedItem = userDocumentModelItem.Parent;
				if (focus)
				{
					this._detailControl.SelectedItem = userDocumentModelItem;
				}
			}
			else
			{
				this._userDocumentTreeControl.SelectedItem = userDocumentModelItem;
				if (focus)
				{
					this._detailControl.SelectedItem = null;
				}
			}
		}
		/// <summary>
		/// Swaps the left pane from the tree to the result list; HideSearchResults swaps it back.
		/// </summary>
		public void ShowSearchResult(List<SearchResult> searchResults)
		{
			splitContainer2.Panel1Collapsed = false;
			splitContainer2.Panel2Collapsed = true;
			_searchResultsControl.Results = searchResults;
		}

		public void HideSearchResults()
		{
			splitContainer2.Panel1Collapsed = true;
			splitContainer2.Panel2Collapsed = false;
		}

		/// <summary>
		/// The tree is populated only later, when the manager raises UserDocumentChanged.
		/// </summary>
		private void OnDocumentManagerChanged()
		{
			this._documentManager.UserDocumentChanged += this.UserDocumentChanged;
			this._detailControl.DocumentManager = this.DocumentManager;
		}

		private void UserDocumentChanged(object sender, EventArgs e)
		{
			// The event may arrive on another thread, so the handler re-posts itself to the UI
			// thread and returns; control updates then run only on the UI thread.
			if (InvokeRequired)
			{
				BeginInvoke((MethodInvoker)(() => UserDocumentChanged(sender, e)));
				return;
			}
			this._userDocumentTreeControl.UserDocument = this.DocumentManager.UserDocumentModel;
			// Subscribes on each new model so its validity and dirty changes keep the status bar
			// and title current.
			this.DocumentManager.UserDocumentModel.ValidityChanged += this.ValidityChanged;
			this.DocumentManager.UserDocumentModel.DirtyChanged += this.DirtyChanged;
			this.SetTitle();
			this.UpdateValidity();
			this.UpdateSchemaStatus();
		}

		private void SelectedItemChanged(object sender, TreeViewEventArgs e)
		{
			this._detailControl.UserDocumentModelItem = this._userDocumentTreeControl.SelectedItem;
		}

		private void SchemaUpdateStatusStatusLabelClick(object sender, EventArgs e)
		{
			// If no schema manager service is registered, the click does nothing.
			ISchemaManager schemaManager = TypeManager.Instance.GetService(typeof(ISchemaManager)) as ISchemaManager;
			if (schemaManager != null)
			{
				using (SchemaStatusDialog schemaStatusDialog = new SchemaStatusDialog())
				{
					schemaStatusDialog.SchemaStates = schemaManager.SchemaStates;
					schemaStatusDialog.ShowDialog();
				}
			}
		}

		private void ValidityStatusLabelClicked(object sender, EventArgs e)
		{
			// Runs a full validation on each click instead of reusing the model's validity flag,
			// then lists the errors in a modal dialog.
			List<ValidationEventArgs> errors = this.DocumentManager.ValidateDocument();
			using (ValidationErrorsDialog  validationErrorsDialog = new ValidationErrorsDialog())
			{
				validationErrorsDialog.ValidationErrors = errors;
				validationErrorsDialog.ShowDialog();
			}
		}

		/// <summary>
		/// KeyPreview is on, so the form sees these keys before the focused control. F3 steps
		/// forward through search results, Shift+F3 steps back, and Ctrl with the keypad plus adds
		/// a sibling. Marking the key handled keeps the child control from also acting on it.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if (e.KeyCode == Keys.F3)
			{
				if (e.Shift)
				{
					ApplicationController.Instance.SearchPrevious();
				}
				else
				{
					ApplicationController.Instance.SearchNext();
				}
				e.Handled = e.SuppressKeyPress = true;
			}
			else if (e.KeyCode == Keys.Add && e.Control)
			{
				ApplicationController.Instance.AddSibling();
				e.Handled = e.SuppressKeyPress = true;
			}
		}

		private void ValidityChanged(object sender, EventArgs e)
		{
			this.UpdateValidity();
		}

		private void DirtyChanged(object sender, EventArgs e)
		{
			this.SetTitle();
		}

		public void Bump(object sender, string status)
		{
			// Implements the status-notify service by passing the sender and status straight to
			// the whirlygig item.
			this._toolStripWhirlygigItem.Bump(sender, status);
		}

		public void UnBump(object sender)
		{
			this._toolStripWhirlygigItem.UnBump(sender);
		}

		private void SetTitle()
		{
			string title = Lorvivo.XmlDataEntry.Properties.Resources.ApplicationTitle;
			if (!string.IsNullOrEmpty(GeneralSection.Settings.UI.Branding))
				title = GeneralSection.Settings.UI.Branding;
			// The title resource or branding setting is a format string whose {0} receives the
			// record name. For example, branding "Entry - {0}" with record "Census" gives "Entry -
			// Census".
			this.Text = string.Format(title, this.DocumentManager.Record.Name);
			if (this.DocumentManager.UserDocumentModel.Dirty)
			{
				this.Text += " (Unsaved changes)";
			}
		}

		private void UpdateSchemaStatus()
		{
			ISchemaManager schemaManager = TypeManager.Instance.GetService(typeof(ISchemaManager)) as ISchemaManager;
			if (schemaManager != null)
			{
				// With the default 7-day window, a last connection 7.5 days ago shows the red
				// out-of-date link, while one 7 days ago or less shows the last check date in
				// green.
				if ((DateTime.UtcNow - schemaManager.LastSuccessfulConnection).TotalDays > this._connectionFailureGraceWindowDays)
				{
					this._schemaUpdateStatusStatusLabel.Text = string.Format("Schemas: Out of date");
					this._schemaUpdateStatusStatusLabel.LinkColor = Color.IndianRed;
					this._schemaUpdateStatusStatusLabel.IsLink = true;
				}
				else
				{
					this._schemaUpdateStatusStatusLabel.Text = string.Format("Schemas: Last update check {0}", schemaManager.LastSuccessfulConnection.ToShortDateString());
					this._schemaUpdateStatusStatusLabel.ForeColor = Color.DarkGreen;
					this._schemaUpdateStatusStatusLabel.IsLink = false;
				}
			}
		}

		private void UpdateValidity()
		{
			// Any validity other than Ok turns the label into a link that opens the error list.
			if (this._documentManager.UserDocumentModel.Validity == ItemValidity.Ok)
			{
				this._validityStatusLabel.Text = "Validation: OK";
				this._validityStatusLabel.ForeColor = Color.DarkGreen;
				this._validityStatusLabel.IsLink = false;
			}
			else
			{
				this._validityStatusLabel.Text = "Validation: Errors";
				this._validityStatusLabel.LinkColor = Color.IndianRed;
				this._validityStatusLabel.IsLink = true;
			}
		}

		private void RegisterActions()
		{
			// ReSharper disable SuspiciousTypeConversion.Global
			IActionManager actionManager = (IActionManager)TypeManager.Instance.GetService(typeof (IActionManager));
			// ReSharper restore SuspiciousTypeConversion.Global
			if (actionManager != null)
			{
				// Each menu item's behaviour comes from its action object; without an action
				// manager service, these items stay unbound.
				actionManager.RegisterControls(new [] {this._openFileMenuItem}, new OpenFileAction());
				actionManager.RegisterControls(new [] {this._saveFileMenuItem}, new SaveFileAction());
				actionManager.RegisterControls(new [] {this._findItemMenuItem}, new FindAction());
				actionManager.RegisterControls(new [] {this._exitToolStripMenuItem}, new ExitApplicationAction());
				actionManager.RegisterControls(new [] {this._informationAboutThisRecordMenuItem}, new ShowRecordHelpAction());
				actionManager.RegisterControls(new [] {this._submittingDataMenuItem}, new SubmitFileHelpAction());
			}
		}

		public void SearchNext()
		{
			// When results are hidden there is nothing to step through, so the search box gets
			// focus instead.
			if (splitContainer2.Panel1Collapsed)
			{
				this._searchControl.Focus();
			}
			else
			{
				this._searchResultsControl.SearchNext();
			}
		}

		public void SearchPrevious()
		{
			if (splitContainer2.Panel1Collapsed)
			{
				this._searchControl.Focus();
			}
			else
			{
				this._searchResultsControl.SearchPrevious();
			}
		}

		public void FocusDetail()
		{
			this._detailControl.Select();
		}

  
    /// <summary>
    /// Save As is handled here directly, not through an action. It suggests the current file name
    /// and saves only when the dialog returns OK.
    /// </summary>
    private void saveAsToolStripMenuItem_Click(object sender, EventArgs e)
		{
			using (SaveFileDialog saveFileDialog = new SaveFileDialog())
			{
				// A new dialog starts with no initial directory, so this defaults to the user
				// documents folder.
				if (string.IsNullOrEmpty(saveFileDialog.InitialDirectory))
				{
					saveFileDialog.InitialDirectory = ApplicationController.Instance.UserDocumentsDirectory;
				}
				saveFileDialog.FileName = Path.GetFileName(ApplicationController.Instance.DocumentManager.Filepath);
				saveFileDialog.Filter = "Xml files (*.xml)|*.xml|All files (*.*)|*.*";
				saveFileDialog.OverwritePrompt = true;

				if (saveFileDialog.ShowDialog() == DialogResult.OK)
				{
					ApplicationController.Instance.SaveUserDocument(saveFileDialog.FileName);
				}
			}
		}

    private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
    {
			// The tree control decides what, if anything, is removed.
			this._userDocumentTreeControl.TryDelete();
		}

    private void _userDocumentTreeControl_CustomMouseUpEvent(object sender, MouseEventArgs e)
    {
      // On right-click, Delete is enabled only when the tree reports the current item as
      // deletable.
      if (e.Button == MouseButtons.Right)
        this.deleteToolStripMenuItem.Enabled = this._userDocumentTreeControl.IsDeletable();
    }

		/// <summary>
		/// splitContainer1 separates the left pane (the search box docked on top of
		/// splitContainer2) from the detail control, and splitContainer2 stacks the search results
		/// above the tree.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new Container();
			ComponentResourceManager resources = new ComponentResourceManager(typeof(MainForm));
			this.toolStripContainer1 = new ToolStripContainer();
			this._statusStrip = new StatusStrip();
			this._schemaUpdateStatusStatusLabel = new ToolStripStatusLabel();
			this._validityStatusLabel = new ToolStripStatusLabel();
			this.splitContainer1 = new SplitContainer();
			this.splitContainer2 = new SplitContainer();
			this._searchResultsControl = new SearchResultsControl();
			this._userDocumentTreeControl = new UserDocumentTreeControl();
			this.contextMenuStrip1 = new ContextMenuStrip(this.components);
			this.deleteToolStripMenuItem = new ToolStripMenuItem();
			this._searchControl = new SearchControl();
			this._detailControl = new DetailControl();
			this.menuStrip1 = new MenuStrip();
			this.fileToolStripMenuItem = new ToolStripMenuItem();
			this._openFileMenuItem = new ToolStripMenuItem();
			this._saveFileMenuItem = new ToolStripMenuItem();
			this.saveAsToolStripMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem1 = new ToolStripSeparator();
			this._findItemMenuItem = new ToolStripMenuItem();
			this.toolStripMenuItem2 = new ToolStripSeparator();
			this._exitToolStripMenuItem = new ToolStripMenuItem();
			this.helpToolStripMenuItem = new ToolStripMenuItem();
			this._informationAboutThisRecordMenuItem = new ToolStripMenuItem();
			this._submittingDataMenuItem = new ToolStripMenuItem();
			this.toolStripContainer1.BottomToolStripPanel.SuspendLayout();
			this.toolStripContainer1.ContentPanel.SuspendLayout();
			this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
			this.toolStripContainer1.SuspendLayout();
			this._statusStrip.SuspendLayout();
			((ISupportInitialize)(this.splitContainer1)).BeginInit();
			this.splitContainer1.Panel1.SuspendLayout();
			this.splitContainer1.Panel2.SuspendLayout();
			this.splitContainer1.SuspendLayout();
			((ISupportInitialize)(this.splitContainer2)).BeginInit();
			this.splitContainer2.Panel1.SuspendLayout();
			this.splitContainer2.Panel2.SuspendLayout();
			this.splitContainer2.SuspendLayout();
			this.contextMenuStrip1.SuspendLayout();
			this.menuStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStripContainer1
			// 
			this.toolStripContainer1.BottomToolStripPanel.Controls.Add(this._statusStrip);
			this.toolStripContainer1.ContentPanel.Controls.Add(this.splitContainer1);
			this.toolStripContainer1.ContentPanel.Size = new Size(784, 515);
			this.toolStripContainer1.Dock = DockStyle.Fill;
			this.toolStripContainer1.Location = new Point(0, 0);
			this.toolStripContainer1.Name = "toolStripContainer1";
			this.toolStripContainer1.Size = new Size(784, 561);
			this.toolStripContainer1.TabIndex = 0;
			this.toolStripContainer1.Text = "toolStripContainer1";
			this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.menuStrip1);
			// 
			// _statusStrip
			// 
			this._statusStrip.Dock = DockStyle.None;
			this._statusStrip.ImageScalingSize = new Size(20, 20);
			this._statusStrip.Items.AddRange(new ToolStripItem[] {
				this._schemaUpdateStatusStatusLabel,
				this._validityStatusLabel});
			this._statusStrip.Location = new Point(0, 0);
			this._statusStrip.Name = "_statusStrip";
			this._statusStrip.Size = new Size(784, 22);
			this._statusStrip.TabIndex = 0;
			// 
			// _schemaUpdateStatusStatusLabel
			// 
			this._schemaUpdateStatusStatusLabel.IsLink = true;
			this._schemaUpdateStatusStatusLabel.Name = "_schemaUpdateStatusStatusLabel";
			this._schemaUpdateStatusStatusLabel.Size = new Size(16, 17);
			this._schemaUpdateStatusStatusLabel.Text = "...";
			// 
			// _validityStatusLabel
			// 
			this._validityStatusLabel.Name = "_validityStatusLabel";
			this._validityStatusLabel.Size = new Size(16, 17);
			this._validityStatusLabel.Text = "...";
			this._validityStatusLabel.TextAlign = ContentAlignment.MiddleRight;
			// 
			// splitContainer1
			// 
			this.splitContainer1.Dock = DockStyle.Fill;
			this.splitContainer1.Location = new Point(0, 0);
			this.splitContainer1.Name = "splitContainer1";
			this.splitContainer1.Panel1.Controls.Add(this.splitContainer2);
			this.splitContainer1.Panel1.Controls.Add(this._searchControl);
			this.splitContainer1.Panel2.Controls.Add(this._detailControl);
			this.splitContainer1.Size = new Size(784, 515);
			this.splitContainer1.SplitterDistance = 163;
			this.splitContainer1.TabIndex = 0;
			this.splitContainer1.TabStop = false;
			// 
			// splitContainer2
			// 
			this.splitContainer2.Dock = DockStyle.Fill;
			this.splitContainer2.Location = new Point(0, 24);
			this.splitContainer2.Name = "splitContainer2";
			this.splitContainer2.Orientation = Orientation.Horizontal;
			this.splitContainer2.Panel1.Controls.Add(this._searchResultsControl);
			this.splitContainer2.Panel2.Controls.Add(this._userDocumentTreeControl);
			this.splitContainer2.Size = new Size(163, 491);
			this.splitContainer2.SplitterDistance = 228;
			this.splitContainer2.TabIndex = 2;
			// 
			// _searchResultsControl
			// 
			this._searchResultsControl.Dock = DockStyle.Fill;
			this._searchResultsControl.Location = new Point(0, 0);
			this._searchResultsControl.Margin = new Padding(4);
			this._searchResultsControl.Name = "_searchResultsControl";
			this._searchResultsControl.Results = null;
			this._searchResultsControl.Size = new Size(163, 228);
			this._searchResultsControl.TabIndex = 0;
			// 
			// _userDocumentTreeControl
			// 
			this._userDocumentTreeControl.ContextMenuStrip = this.contextMenuStrip1;
			this._userDocumentTreeControl.Dock = DockStyle.Fill;
			this._userDocumentTreeControl.Location = new Point(0, 0);
			this._userDocumentTreeControl.Margin = new Padding(4);
			this._userDocumentTreeControl.Name = "_userDocumentTreeControl";
			this._userDocumentTreeControl.SelectedItem = null;
			this._userDocumentTreeControl.Size = new Size(163, 259);
			this._userDocumentTreeControl.TabIndex = 0;
			this._userDocumentTreeControl.UserDocument = null;
			// 
			// contextMenuStrip1
			// 
			this.contextMenuStrip1.ImageScalingSize = new Size(20, 20);
			this.contextMenuStrip1.Items.AddRange(new ToolStripItem[] {
				this.deleteToolStripMenuItem});
			this.contextMenuStrip1.Name = "contextMenuStrip1";
			this.contextMenuStrip1.Size = new Size(108, 26);
			// 
			// deleteToolStripMenuItem
			// 
			this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
			this.deleteToolStripMenuItem.Size = new Size(107, 22);
			this.deleteToolStripMenuItem.Text = "Delete";
			this.deleteToolStripMenuItem.Click += new EventHandler(this.deleteToolStripMenuItem_Click);
			// 
			// _searchControl
			// 
			this._searchControl.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this._searchControl.Dock = DockStyle.Top;
			this._searchControl.Location = new Point(0, 0);
			this._searchControl.Margin = new Padding(4);
			this._searchControl.Name = "_searchControl";
			this._searchControl.Size = new Size(163, 24);
			this._searchControl.TabIndex = 1;
			// 
			// _detailControl
			// 
			this._detailControl.Dock = DockStyle.Fill;
			this._detailControl.DocumentManager = null;
			this._detailControl.Location = new Point(0, 0);
			this._detailControl.Margin = new Padding(4);
			this._detailControl.Name = "_detailControl";
			this._detailControl.SelectedItem = null;
			this._detailControl.Size = new Size(617, 515);
			this._detailControl.TabIndex = 0;
			this._detailControl.UserDocumentModelItem = null;
			// 
			// menuStrip1
			// 
			this.menuStrip1.Dock = DockStyle.None;
			this.menuStrip1.ImageScalingSize = new Size(20, 20);
			this.menuStrip1.Items.AddRange(new ToolStripItem[] {
				this.fileToolStripMenuItem,
				this.helpToolStripMenuItem});
			this.menuStrip1.Location = new Point(0, 0);
			this.menuStrip1.Name = "menuStrip1";
			this.menuStrip1.Size = new Size(784, 24);
			this.menuStrip1.TabIndex = 0;
			this.menuStrip1.Text = "menuStrip1";
			// 
			// fileToolStripMenuItem
			// 
			this.fileToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this._openFileMenuItem,
				this._saveFileMenuItem,
				this.saveAsToolStripMenuItem,
				this.toolStripMenuItem1,
				this._findItemMenuItem,
				this.toolStripMenuItem2,
				this._exitToolStripMenuItem});
			this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
			this.fileToolStripMenuItem.Size = new Size(37, 20);
			this.fileToolStripMenuItem.Text = "&File";
			// 
			// _openFileMenuItem
			// 
			this._openFileMenuItem.Name = "_openFileMenuItem";
			this._openFileMenuItem.Size = new Size(177, 22);
			this._openFileMenuItem.Text = "&Open";
			// 
			// _saveFileMenuItem
			// 
			this._saveFileMenuItem.Name = "_saveFileMenuItem";
			this._saveFileMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.S)));
			this._saveFileMenuItem.Size = new Size(177, 22);
			this._saveFileMenuItem.Text = "&Save";
			// 
			// saveAsToolStripMenuItem
			// 
			this.saveAsToolStripMenuItem.Name = "saveAsToolStripMenuItem";
			this.saveAsToolStripMenuItem.ShortcutKeys = ((Keys)(((Keys.Control | Keys.Alt) | Keys.S)));
			this.saveAsToolStripMenuItem.Size = new Size(177, 22);
			this.saveAsToolStripMenuItem.Text = "Save As";
			this.saveAsToolStripMenuItem.Click += new EventHandler(this.saveAsToolStripMenuItem_Click);
			// 
			// toolStripMenuItem1
			// 
			this.toolStripMenuItem1.Name = "toolStripMenuItem1";
			this.toolStripMenuItem1.Size = new Size(174, 6);
			// 
			// _findItemMenuItem
			// 
			this._findItemMenuItem.Name = "_findItemMenuItem";
			this._findItemMenuItem.ShortcutKeys = ((Keys)((Keys.Control | Keys.F)));
			this._findItemMenuItem.Size = new Size(177, 22);
			this._findItemMenuItem.Text = "&Find Item";
			// 
			// toolStripMenuItem2
			// 
			this.toolStripMenuItem2.Name = "toolStripMenuItem2";
			this.toolStripMenuItem2.Size = new Size(174, 6);
			// 
			// _exitToolStripMenuItem
			// 
			this._exitToolStripMenuItem.Name = "_exitToolStripMenuItem";
			this._exitToolStripMenuItem.Size = new Size(177, 22);
			this._exitToolStripMenuItem.Text = "E&xit";
			// 
			// helpToolStripMenuItem
			// 
			this.helpToolStripMenuItem.DropDownItems.AddRange(new ToolStripItem[] {
				this._informationAboutThisRecordMenuItem,
				this._submittingDataMenuItem});
			this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
			this.helpToolStripMenuItem.Size = new Size(44, 20);
			this.helpToolStripMenuItem.Text = "&Help";
			// 
			// _informationAboutThisRecordMenuItem
			// 
			this._informationAboutThisRecordMenuItem.Name = "_informationAboutThisRecordMenuItem";
			this._informationAboutThisRecordMenuItem.Size = new Size(230, 22);
			this._informationAboutThisRecordMenuItem.Text = "&Information about this record";
			// 
			// _submittingDataMenuItem
			// 
			this._submittingDataMenuItem.Name = "_submittingDataMenuItem";
			this._submittingDataMenuItem.Size = new Size(230, 22);
			this._submittingDataMenuItem.Text = "&Submitting Data";
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.ClientSize = new Size(784, 561);
			this.Controls.Add(this.toolStripContainer1);
			this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
			this.KeyPreview = true;
			this.MainMenuStrip = this.menuStrip1;
			this.Name = "MainForm";
			this.Text = "LORVIVO Xml Data Entry Tool";
			this.toolStripContainer1.BottomToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.BottomToolStripPanel.PerformLayout();
			this.toolStripContainer1.ContentPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
			this.toolStripContainer1.TopToolStripPanel.PerformLayout();
			this.toolStripContainer1.ResumeLayout(false);
			this.toolStripContainer1.PerformLayout();
			this._statusStrip.ResumeLayout(false);
			this._statusStrip.PerformLayout();
			this.splitContainer1.Panel1.ResumeLayout(false);
			this.splitContainer1.Panel2.ResumeLayout(false);
			((ISupportInitialize)(this.splitContainer1)).EndInit();
			this.splitContainer1.ResumeLayout(false);
			this.splitContainer2.Panel1.ResumeLayout(false);
			this.splitContainer2.Panel2.ResumeLayout(false);
			((ISupportInitialize)(this.splitContainer2)).EndInit();
			this.splitContainer2.ResumeLayout(false);
			this.contextMenuStrip1.ResumeLayout(false);
			this.menuStrip1.ResumeLayout(false);
			this.menuStrip1.PerformLayout();
			this.ResumeLayout(false);
		}

  }
}
