/*
 * Shows one field of the user document as a row: a label on the left, an input control picked from
 * the item's template type in the middle, and a help link, a single add/remove button and a status
 * label on the right. Assigning UserDocumentItem drives the setup. It moves the CollectionChanged
 * subscription to the new item's parent collection, sets the tooltips, works out the label and
 * button state, and builds the inner control. After that, the inner control's ValueUpdated
 * refreshes status and label, changes to the parent collection refresh the label and button, and
 * SizeChanged keeps the row height in step. Most members call CheckDisposed first and throw once
 * the control is disposed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;

using Lorvivo.XmlDataEntry.Framework.Services;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.UserDocumentModel;

using CollectionChangedEventArgs = Lorvivo.XmlDataEntry.UserDocumentModel.CollectionChangedEventArgs;

namespace Lorvivo.XmlDataEntry.Controls
{
    public class DataInputContainerControl : UserControl
    {
        /// <summary>
        /// The field this row edits; it is set only through the UserDocumentItem setter so that the
        /// subscription and the inner control follow it.
        /// </summary>
        private UserDocumentModelItem _userDocumentItem;
        /// <summary>
        /// Stays null until CreateDataEntryControl finds a matching input control for a leaf item,
        /// so code that reads it runs only after that.
        /// </summary>
        private IDataInputControl _dataInputControl;
        /// <summary>
        /// One button serves both adding and removing, so this state records which action a click
        /// performs.
        /// </summary>
        private enum AddRemoveButtonState { None = 0, Add = 1, Remove = 2 }
        /// <summary>
        /// Set at the very end of Dispose and checked by CheckDisposed.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// The state last applied by SetAddRemoveButtonState; AddButtonClicked reads it to pick the
        /// action.
        /// </summary>
        private AddRemoveButtonState _addRemoveButtonState;

        private IContainer components;
        private Label _label;
        private Panel panel1;
        private Panel panel2;
        /// <summary>
        /// Hosts the inner input control, which is centred vertically in it and stretched to its
        /// width.
        /// </summary>
        private Panel _controlContainer;
        private LinkLabel _helpLinkLabel;
        private Label _statusLabel;
        private ToolTip _toolTip;
        private Button _addButton;
        private Panel panel4;

        public DataInputContainerControl()
        {
            InitializeComponent();

            // The help link is shown, and its click handler attached, only when both the record
            // and field help settings are non-empty; otherwise the link is hidden and has no
            // handler.
            if (!String.IsNullOrEmpty(Configuration.RecordSection.Settings.Help.Record) &&
                !String.IsNullOrEmpty(Configuration.RecordSection.Settings.Help.Field))
            {
                _helpLinkLabel.Visible = true;
                _helpLinkLabel.TabStop = false;
                _helpLinkLabel.LinkClicked += HelpLinkLabelClicked;
            }
            else
            {
                _helpLinkLabel.Visible = false;
            }

            _addButton.Click += AddButtonClicked;
        }

        /// <summary>
        /// Null until an item has been assigned and a leaf input control was created for it.
        /// </summary>
        public IDataInputControl InnerControl => _dataInputControl;

        #region Dispose pattern

        /// <summary>
        /// Handlers are detached before base.Dispose runs. _disposed is set last because
        /// Unsubscribe reads UserDocumentItem, whose getter would throw once the flag is set.
        /// </summary>
        protected override void Dispose([SuppressMessage("Microsoft.Design", "CA1801")] bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();

                _helpLinkLabel.LinkClicked -= HelpLinkLabelClicked;
                _addButton.Click -= AddButtonClicked;
                if (_dataInputControl != null)
                {
                    _dataInputControl.ValueUpdated -= ValueUpdated;
                    _dataInputControl.SizeChanged -= InnerControlSizeChanged;
                }
                // Detaches from the parent's Items collection so that collection no longer holds
                // this disposed row through its CollectionChanged handler.
                Unsubscribe(UserDocumentItem);
            }

            base.Dispose(disposing);
            _disposed = true;
        }
        #endregion

        public UserDocumentModelItem UserDocumentItem
        {
            get
            {
                CheckDisposed();
                return _userDocumentItem;
            }

            // The order matters: the old item's parent is unsubscribed before the field changes,
            // and the new one is wired up after it. The value must not be null, because
            // OnUserModelItemChanged reads its Label and Parent.
            set
            {
                CheckDisposed();
                OnUserModelItemChanging();
                _userDocumentItem = value;
                OnUserModelItemChanged();
            }
        }

        private void OnUserModelItemChanging()
        {
            CheckDisposed();
            if (_userDocumentItem != null)
            {
                Unsubscribe(UserDocumentItem);
            }
        }


        private void OnUserModelItemChanged()
        {
            CheckDisposed();
            // The tooltips are rebuilt on every assignment so they name the current item.
            _toolTip.SetToolTip(_helpLinkLabel, $"Information about the {UserDocumentItem.Label} field");
            _toolTip.SetToolTip(_addButton, $"Add another {UserDocumentItem.DisplayName}");
            Subscribe(UserDocumentItem);
            SetLabel();
            CreateDataEntryControl();
        }

        /// <summary>
        /// Sets the caption and the add/remove button. Single items get neither number nor button.
        /// The first of a repeatable set gets '+' while the parent can take more. Later ones are
        /// numbered by IndexOf. For example, with CountOf 3, the item with IndexOf 3 shows 'Label
        /// 3': it gets '-' if its Value is blank, or '+' if it has a value and CanAdd allows one
        /// more. The item with IndexOf 2 gets no button.
        /// </summary>
        private void SetLabel()
        {
            CheckDisposed();
            if (UserDocumentItem.TemplateItem.MaxOccurs == 1)
            {
                // No multiples are allowed.
                _label.Text = UserDocumentItem.Label;
                SetAddRemoveButtonState(AddRemoveButtonState.None);
            }
            else if (UserDocumentItem.Parent.CountOf(UserDocumentItem.TemplateItem) == 1)
            {
                // This is the first of multiples that are allowed.
                _label.Text = UserDocumentItem.Label;
                if (UserDocumentItem.Parent.CanAdd(UserDocumentItem.TemplateItem))
                {
                    SetAddRemoveButtonState(AddRemoveButtonState.Add);
                }
                else
                {
                    SetAddRemoveButtonState(AddRemoveButtonState.None);
                }
            }
            else
            {
                // This is a sub of multiples
                _label.Text = $"{UserDocumentItem.Label} {UserDocumentItem.Parent.IndexOf(UserDocumentItem)}";
                if (UserDocumentItem.Parent.IndexOf(UserDocumentItem) == UserDocumentItem.Parent.CountOf(UserDocumentItem.TemplateItem))
                {
                    if (!string.IsNullOrWhiteSpace(_userDocumentItem.Value))
                    {
                        // Last one but it has user data entered.
                        if (UserDocumentItem.Parent.CanAdd(UserDocumentItem.TemplateItem))
                        {
                            SetAddRemoveButtonState(AddRemoveButtonState.Add);
                        }
                        else
                        {
                            SetAddRemoveButtonState(AddRemoveButtonState.None);
                        }
                    }
                    else
                    {
                        // Has no user data so it may be deleted.
                        SetAddRemoveButtonState(AddRemoveButtonState.Remove);
                    }
                }
                else
                {
                    // Neither the first not the last
                    SetAddRemoveButtonState(AddRemoveButtonState.None);
                }
            }
        }

        /// <summary>
        /// Builds the input control only for items without children. The tests run in order, so an
        /// enumeration template wins over a foreign key constraint, and a foreign key wins over the
        /// plain integer, decimal, text, date and boolean types.
        /// </summary>
        private void CreateDataEntryControl()
        {
            CheckDisposed();
            Control control = null;

            if (_userDocumentItem.Items.Count == 0)
            {
                // No children
                if (_userDocumentItem.TemplateItem is EnumerationTemplateModelItem)
                {
                    control = new DataInputEnumComboBox(_userDocumentItem);
                }
                else if (_userDocumentItem.TemplateItem.ForeignKeyConstraint != null)
                {
                    control = new DataInputForeignKeyComboBox(_userDocumentItem);
                }
                else if (_userDocumentItem.TemplateItem is IntegerTemplateModelItem)
                {
                    control = new DataInputIntegerTextControl(_userDocumentItem);
                }
                else if (_userDocumentItem.TemplateItem is DecimalTemplateModelItem)
                {
                    control = new DataInputDecimalTextControl(_userDocumentItem);
                }
                else if (_userDocumentItem.TemplateItem is TextTemplateModelItem)
                {
                    control = new DataInputTextBox(_userDocumentItem);
                }
                else if (_userDocumentItem.TemplateItem is DateTemplateModelItem)
                {
                    control = new DataInputDataPicker(_userDocumentItem);
                }
                else if (_userDocumentItem.TemplateItem is BooleanTemplateModelItem)
                {
                    control = new DataInputBooleanCheckBoxControl(_userDocumentItem);
                }
            }

            if (control != null)
            {
                _controlContainer.Controls.Add(control);
                // Centres the control vertically; for example, a 25-pixel container and a 20-pixel
                // control give Top = 2 (integer division).
                control.Top = (_controlContainer.Height - control.Height) / 2;
                control.Left = 0;
                control.Width = _controlContainer.Width;
                control.Anchor = AnchorStyles.Left | AnchorStyles.Right;

                ((IDataInputControl)control).Value = _userDocumentItem.Value;

                _dataInputControl = control as IDataInputControl;
                UpdateStatus();

                _dataInputControl.ValueUpdated += ValueUpdated;

                UpdateHeight();

                // SizeChanged is hooked only after the first UpdateHeight, so later size changes
                // of the inner control keep this row 3 pixels taller than it.
                _dataInputControl.SizeChanged += InnerControlSizeChanged;
            }
            else
            {
                _statusLabel.Text = "TODO";
            }
        }

        /// <summary>
        /// Highlights the row while it has focus and sends the focus on to the inner control.
        /// base.OnEnter, and with it this row's Enter event, runs only when no inner control
        /// exists.
        /// </summary>
        protected override void OnEnter(EventArgs e)
        {
            CheckDisposed();
            _controlContainer.BackColor = SystemColors.ControlLight;

            if (_dataInputControl != null)
            {
                // Focus, unlike setting ActiveControl, is not re-entered when Mono raises this
                // row's Enter again while the inner control takes the focus.
                ((Control)_dataInputControl).Focus();
            }
            else
            {
                base.OnEnter(e);
            }
        }

        protected override void OnLeave(EventArgs e)
        {
            CheckDisposed();
            _controlContainer.BackColor = SystemColors.Control;
            base.OnLeave(e);
        }

        /// <summary>
        /// The status is refreshed before the label because the label's '+'/'-' choice depends on
        /// whether Value is blank, which the user's edit may have just changed.
        /// </summary>
        private void ValueUpdated(object sender, EventArgs e)
        {
            CheckDisposed();
            UpdateStatus();
            SetLabel();
        }

        private void InnerControlSizeChanged(object sender, EventArgs e)
        {
            UpdateHeight();
        }

        /// <summary>
        /// Text, enabled state, tab stop and visibility change together, so a hidden button can
        /// never be tabbed to or clicked. Any value outside the enum throws.
        /// </summary>
        private void SetAddRemoveButtonState(AddRemoveButtonState newState)
        {
            switch (newState)
            {
                case AddRemoveButtonState.None:
                    _addButton.TabStop = _addButton.Enabled = false;
                    _addButton.Visible = false;
                    break;
                case AddRemoveButtonState.Add:
                    _addButton.Text = "+";
                    _addButton.TabStop = _addButton.Enabled = true;
                    _addButton.Visible = true;
                    break;
                case AddRemoveButtonState.Remove:
                    _addButton.Text = "-";
                    _addButton.TabStop = _addButton.Enabled = true;
                    _addButton.Visible = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(newState));
            }

            _addRemoveButtonState = newState;
        }

        /// <summary>
        /// Sets the height of the control to that of the embedded control plus some padding.
        /// </summary>
        private void UpdateHeight()
        {
            Height = _dataInputControl.Height + 3;
        }

        /// <summary>
        /// Reacts only to events from this item's parent collection. Additions and removals are
        /// filtered to siblings with the same template, since only those change the numbering and
        /// which item is last; a Clear always relabels.
        /// </summary>
        private void ParentItemsChanged(object sender, CollectionChangedEventArgs e)
        {
            CheckDisposed();
            if (sender == _userDocumentItem.Parent.Items)
            {
                switch (e.ChangeType)
                {
                    case CollectionChangedEventArgs.ChangeTypes.None:
                        break;
                    case CollectionChangedEventArgs.ChangeTypes.ItemAdded:
                        if (UserDocumentItem.Parent.Items[e.Index].TemplateItem == UserDocumentItem.TemplateItem)
                        {
                            SetLabel();
                        }
                        break;
                    case CollectionChangedEventArgs.ChangeTypes.ItemRemoved:
                        if (UserDocumentItem.Parent.Items[e.Index].TemplateItem == UserDocumentItem.TemplateItem)
                        {
                            SetLabel();
                        }
                        break;
                    case CollectionChangedEventArgs.ChangeTypes.Clear:
                        SetLabel();
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// The first model error takes precedence over the inner control's parse error. With an
        /// error and non-empty input, a red '✘' shows, with the message as tooltip. With empty
        /// input, an optional or nullable field shows nothing, and a required one shows 'Required'.
        /// Without an error, the text and tooltip are cleared.
        /// </summary>
        private void UpdateStatus()
        {
            CheckDisposed();
            Exception error = _dataInputControl.Error;
            object userInput = _dataInputControl.UserInput;

            if (_userDocumentItem.Errors.Count > 0)
            {
                error = _userDocumentItem.Errors[0];
            }

            if (error != null)
            {
                _toolTip.SetToolTip(_statusLabel, error.Message);

                if (userInput != null && userInput != string.Empty && userInput != SchemaEnumerationItem.Empty)
                {
                    _statusLabel.Text = "✘";
                    _statusLabel.ForeColor = Color.IndianRed;
                }
                else if (UserDocumentItem.TemplateItem.MinOccurs == 0 || UserDocumentItem.TemplateItem.Nullable)
                {
                    _statusLabel.Text = string.Empty;
                }
                else
                {
                    _statusLabel.Text = "Required";
                    _statusLabel.ForeColor = Color.IndianRed;
                    _toolTip.SetToolTip(_statusLabel, "");
                }
            }
            else
            {
                _toolTip.SetToolTip(_statusLabel, null);
                _statusLabel.Text = string.Empty;
            }
        }

        private void HelpLinkLabelClicked(object sender, [SuppressMessage("Microsoft.Design", "CA1801")]LinkLabelLinkClickedEventArgs e)
        {
            CheckDisposed();
            ApplicationController.Instance.ShowHelp(_userDocumentItem);
        }

        private void AddButtonClicked(object sender, [SuppressMessage("Microsoft.Design", "CA1801")]EventArgs eventArgs)
        {
            CheckDisposed();
            // A click while the state is None does nothing, since the button is then hidden and
            // disabled. This method does not relabel; updates to the labels arrive through
            // ParentItemsChanged.
            switch (_addRemoveButtonState)
            {
                case AddRemoveButtonState.Add:
                    UserDocumentItem.Parent.AddElement(UserDocumentItem.TemplateItem);
                    break;
                case AddRemoveButtonState.Remove:
                    // A row is removed only if the model confirms it can be, even though the
                    // button already shows '-'.
                    if (UserDocumentItem.CanRemove())
                    {
                        UserDocumentItem.Remove();
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
                case AddRemoveButtonState.None:
                    break;
            }
        }

        /// <summary>
        /// Both helpers go through the UserDocumentItem getter and dereference its Parent, so the
        /// current item must have a parent.
        /// </summary>
        private void Subscribe(UserDocumentModelItem item)
        {
            if (UserDocumentItem != null)
            {
                UserDocumentItem.Parent.Items.CollectionChanged += ParentItemsChanged;
            }
        }

        private void Unsubscribe(UserDocumentModelItem item)
        {
            if (UserDocumentItem != null)
            {
                UserDocumentItem.Parent.Items.CollectionChanged -= ParentItemsChanged;
            }
        }

        /// <summary>
        /// Throws ObjectDisposedException named after the runtime type, so subclasses report their
        /// own name.
        /// </summary>
        private void CheckDisposed()
        {
            if (_disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// The caption panel is docked left at 144 pixels and the right-hand panel at 126 pixels,
        /// holding the help link, the add button and the status label. The input container fills
        /// the space between them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._label = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel4 = new System.Windows.Forms.Panel();
            this._addButton = new System.Windows.Forms.Button();
            this._helpLinkLabel = new System.Windows.Forms.LinkLabel();
            this._statusLabel = new System.Windows.Forms.Label();
            this._controlContainer = new System.Windows.Forms.Panel();
            this._toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // _label
            // 
            this._label.Dock = System.Windows.Forms.DockStyle.Fill;
            this._label.Location = new System.Drawing.Point(0, 0);
            this._label.Name = "_label";
            this._label.Size = new System.Drawing.Size(144, 25);
            this._label.TabIndex = 0;
            this._label.Text = "label1";
            this._label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this._label);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(144, 25);
            this.panel1.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Controls.Add(this._helpLinkLabel);
            this.panel2.Controls.Add(this._statusLabel);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(465, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(126, 25);
            this.panel2.TabIndex = 2;
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this._addButton);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(29, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(25, 25);
            this.panel4.TabIndex = 6;
            // 
            // _addButton
            // 
            this._addButton.Dock = System.Windows.Forms.DockStyle.Fill;
            this._addButton.Location = new System.Drawing.Point(0, 0);
            this._addButton.Name = "_addButton";
            this._addButton.Size = new System.Drawing.Size(25, 25);
            this._addButton.TabIndex = 3;
            this._addButton.Text = "+";
            this._addButton.UseVisualStyleBackColor = true;
            // 
            // _helpLinkLabel
            // 
            this._helpLinkLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this._helpLinkLabel.Location = new System.Drawing.Point(0, 0);
            this._helpLinkLabel.Name = "_helpLinkLabel";
            this._helpLinkLabel.Size = new System.Drawing.Size(32, 25);
            this._helpLinkLabel.TabIndex = 0;
            this._helpLinkLabel.TabStop = true;
            this._helpLinkLabel.Text = "?";
            this._helpLinkLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // _statusLabel
            // 
            this._statusLabel.Dock = System.Windows.Forms.DockStyle.Right;
            this._statusLabel.Location = new System.Drawing.Point(54, 0);
            this._statusLabel.Name = "_statusLabel";
            this._statusLabel.Size = new System.Drawing.Size(72, 25);
            this._statusLabel.TabIndex = 1;
            this._statusLabel.Text = "label1";
            this._statusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // _controlContainer
            // 
            this._controlContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this._controlContainer.Location = new System.Drawing.Point(144, 0);
            this._controlContainer.Name = "_controlContainer";
            this._controlContainer.Size = new System.Drawing.Size(321, 25);
            this._controlContainer.TabIndex = 0;
            // 
            // DataInputContainerControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._controlContainer);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "DataInputContainerControl";
            this.Size = new System.Drawing.Size(591, 25);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
