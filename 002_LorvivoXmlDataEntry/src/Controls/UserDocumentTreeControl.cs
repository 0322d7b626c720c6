/*
 * Shows a user document as a tree. A node mirrors a document item only when that item's template
 * item has children, so leaf items get no node. Each node listens to its item's value, label,
 * validity and child collection events, updates its text and icon, and adds or removes child nodes
 * as items come and go, keeping siblings grouped by template item in the template's sorted order.
 * Nodes must be disposed to drop those subscriptions; the control does this whenever it rebuilds
 * and when it is disposed.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.Configuration;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Controls
{
	internal class UserModelItemNode : TreeNode, IDisposable
	{
		private readonly UserDocumentModelItem _item;
		/// <summary>
		/// Groups child nodes by the template item of their document item. Within a list, nodes are
		/// in the order they were added, so the last entry is the one InsertNode places a new
		/// sibling after.
		/// </summary>
		private readonly System.Collections.Generic.Dictionary<ITemplateModelItem, System.Collections.Generic.List<UserModelItemNode>> _nodesByTemplate = new System.Collections.Generic.Dictionary<ITemplateModelItem, System.Collections.Generic.List<UserModelItemNode>>();

		public UserModelItemNode(UserDocumentModelItem item)
		{
			_item = item;
			// Child nodes are built recursively, so constructing the root node creates the whole
			// subtree.
			AddNodes(_item.Items);

			_item.ValueChanged += ItemValueChanged;
			_item.LabelChanged += ItemValueChanged;
			_item.ValidityChanged += ItemValidityChanged;
			_item.Items.CollectionChanged += ItemsCollectionChanged;

			SetText();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// Unsubscribes from the item and disposes the whole subtree, so nodes that were
			// removed no longer react to model events.
			if(disposing)
			{
				_item.ValueChanged -= ItemValueChanged;
				_item.LabelChanged -= ItemValueChanged;
				_item.ValidityChanged -= ItemValidityChanged;
				_item.Items.CollectionChanged -= ItemsCollectionChanged;

				foreach(UserModelItemNode node in Nodes)
				{
					node.Dispose();
				}
				Nodes.Clear();
			}
		}

		public UserDocumentModelItem Item
		{
			get { return _item; }
		}

		private void ItemValidityChanged(object sender, EventArgs e)
		{
			SetText();
		}

		private void ItemValueChanged(object sender, EventArgs e)
		{
			SetText();
		}

		private void SetText()
		{
			var validity = Item.Validity;
			// Each validity picks an index into the tree's image list: Unknown is 0, Invalid is 1
			// and Warning is 2. Any other value throws.
			switch(validity)
			{
				case ItemValidity.Warning:
					Text = string.Format("{0}", Item.Label);
					SelectedImageIndex = ImageIndex = 2;
					break;
				case ItemValidity.Unknown:
					Text = Item.Label;
					SelectedImageIndex = ImageIndex = 0;
					break;
				case ItemValidity.Invalid:
					Text = string.Format("{0}", Item.Label);
					SelectedImageIndex = ImageIndex = 1;
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void ItemsCollectionChanged(object sender, CollectionChangedEventArgs e)
		{
			switch(e.ChangeType)
			{
				case CollectionChangedEventArgs.ChangeTypes.Added:
					InsertNode(e.Index);
					break;
				case CollectionChangedEventArgs.ChangeTypes.Removed:
					RemoveNode(e.Index);
					break;
				case CollectionChangedEventArgs.ChangeTypes.Changed:
				// Changed and Reset are not handled, so the tree follows only single additions and
				// removals.
				case CollectionChangedEventArgs.ChangeTypes.Reset:
					//ignore
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		/// <summary>
		/// Works in two passes. First it creates nodes for the child items and groups them by
		/// template item; then it adds them in the order of the template's SortedItems. For
		/// example, with sorted templates A then B and items b1, a1, b2, the nodes come out as a1,
		/// b1, b2.
		/// </summary>
		private void AddNodes(System.Collections.Generic.IEnumerable<UserDocumentModelItem> items)
		{
			foreach(var item in items)
			{
				if(item.TemplateItem.HasChildren)
				{
					System.Collections.Generic.List<UserModelItemNode> itemsByTemplate;
					if(!_nodesByTemplate.TryGetValue(item.TemplateItem, out itemsByTemplate))
					{
						itemsByTemplate = new System.Collections.Generic.List<UserModelItemNode>();
						_nodesByTemplate[item.TemplateItem] = itemsByTemplate;
					}
					itemsByTemplate.Add(new UserModelItemNode(item));
				}
			}

			foreach(var templateItem in _item.TemplateItem.SortedItems)
			{
				System.Collections.Generic.List<UserModelItemNode> nodes;
				if(templateItem.HasChildren && _nodesByTemplate.TryGetValue(templateItem, out nodes))
				{
					foreach(var node in nodes)
					{
						Nodes.Add(node);
					}
				}
			}
		}

		/// <summary>
		/// Places a node for a newly added item. If its template item already has nodes, it goes
		/// right after the last of them; if it is the first of its template, it goes after all
		/// nodes of the template items sorted before it. For example, with groups A (2 nodes) and C
		/// (1 node) and a first B item, nodeCount reaches 2 and the node is inserted at index 2.
		/// </summary>
		private void InsertNode(int index)
		{
			var item = _item.Items[index];
			if(item.TemplateItem.HasChildren)
			{
				System.Collections.Generic.List<UserModelItemNode> itemsByTemplate;
				if(_nodesByTemplate.TryGetValue(item.TemplateItem, out itemsByTemplate) &&
					itemsByTemplate.Any())
				{
					var lastNode = itemsByTemplate.Last();
					var tnIndex = Nodes.IndexOf(lastNode);

					var node = new UserModelItemNode(item);
					Nodes.Insert(tnIndex + 1, node);
					itemsByTemplate.Add(node);
				}
				else
				{
					var nodeCount = 0;
					foreach(var templateItem in _item.TemplateItem.SortedItems)
					{
						if(templateItem == item.TemplateItem)
						{
							itemsByTemplate = new System.Collections.Generic.List<UserModelItemNode>();
							_nodesByTemplate[templateItem] = itemsByTemplate;
							var node = new UserModelItemNode(item);
							Nodes.Insert(nodeCount, node);
							itemsByTemplate.Add(node);
							break;
						}
						if(_nodesByTemplate.TryGetValue(templateItem, out itemsByTemplate))
						{
							nodeCount += itemsByTemplate.Count;
						}
					}
				}
			}
		}

		/// <summary>
		/// Searches only this node's direct children and returns the position of the node showing
		/// the item, or -1 if none does.
		/// </summary>
		private int FindNodeIndex(UserDocumentModelItem item)
		{
			var tnIndex = -1;
			foreach(UserModelItemNode node in Nodes)
			{
				if(node.Item == item)
				{
					tnIndex = node.Index;
					break;
				}
			}
			return tnIndex;
		}

		private void RemoveNode(int index)
		{
			// Reads the item at the reported index, so it expects the removed item to still be in
			// the collection at that position when the event arrives.
			var item = _item.Items[index];
			if(item.TemplateItem.HasChildren)
			{
				var tnIndex = FindNodeIndex(item);
				System.Collections.Generic.List<UserModelItemNode> itemsByTemplate;
				if(_nodesByTemplate.TryGetValue(item.TemplateItem, out itemsByTemplate))
				{
					foreach(var node in itemsByTemplate)
					{
						if(node.Item == item)
						{
							itemsByTemplate.Remove(node);
							break;
						}
					}
				}
				var removedNode = (UserModelItemNode)Nodes[tnIndex];
				Nodes.RemoveAt(tnIndex);
				// The node is taken out of the tree first and then disposed, so its subtree stops
				// listening to the model.
				removedNode.Dispose();
			}
		}
	}

	public class UserDocumentTreeControl : UserControl
	{
		private UserDocumentModelItem _userDocument;
		private IContainer components;
		private TreeView _treeView;
		private ImageList _imageList;

		public event EventHandler<MouseEventArgs> CustomMouseUpEvent;

		public UserDocumentTreeControl()
		{
			InitializeComponent();
			// Keeps the selected node highlighted when the tree loses focus.
			_treeView.HideSelection = false;
			_treeView.KeyDown += TreeViewOnKeyDown;
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}

				_treeView.KeyDown -= TreeViewOnKeyDown;
				// Disposing the nodes removes their handlers from the document items, so those
				// items no longer point back into this tree.
				ClearNodes();
			}
			base.Dispose(disposing);
		}

		public UserDocumentModelItem UserDocument
		{
			get { return _userDocument; }
			set
			{
				// Only a different instance rebuilds the tree; assigning the same document again
				// does nothing.
				if(!ReferenceEquals(value, _userDocument))
				{
					_userDocument = value;
					OnUserDocumentChanged();
				}
			}
		}

		/// <summary>
		/// Subscriptions go straight to the tree's AfterSelect event, so handlers receive the tree
		/// view as the sender.
		/// </summary>
		public event TreeViewEventHandler SelectedItemChanged
		{
			add { _treeView.AfterSelect += value; }
			remove { _treeView.AfterSelect -= value; }
		}

		public UserDocumentModelItem SelectedItem
		{
			get
			{
				if(_treeView.SelectedNode != null)
				{
					return ((UserModelItemNode)_treeView.SelectedNode).Item;
				}
				return null;
			}
			set
			{
				// Searches the whole tree depth first. An item that has no node, such as a leaf
				// item, leaves the selection unchanged.
				var node = FindNode(_treeView.Nodes, value);
				if(node != null)
				{
					_treeView.SelectedNode = node;
				}
			}
		}

		private void OnUserDocumentChanged()
		{
			InitialiseDocument();
		}

		#region Key Events
		private void TreeViewOnKeyDown(object sender, KeyEventArgs e)
		{
			// Delete is marked handled only when TryDelete actually removed something. Enter
			// forwards the selected item to the controller with true and suppresses the key.
			if(e.KeyCode == Keys.Delete)
			{
				if(TryDelete())
				{
					e.Handled = true;
				}
			}
			else if(e.KeyCode == Keys.Return)
			{
				if(SelectedItem != null)
				{
					ApplicationController.Instance.Select(SelectedItem, true);
					e.Handled = e.SuppressKeyPress = true;
				}
			}
		}
		#endregion

		public bool IsDeletable()
		{
			return SelectedItem != null && SelectedItem.CanRemove();
		}

		/// <summary>
		/// Asks for confirmation and then checks CanRemove again before removing. It returns true
		/// only when the item was actually removed.
		/// </summary>
		public bool TryDelete()
		{
			var sel = SelectedItem;
			if(sel != null && sel.CanRemove())
			{
				var res = MessageBox.Show(this, string.Format("{0} will be removed", sel.Label), "Delete Item", MessageBoxButtons.OKCancel);
				switch(res)
				{
					case DialogResult.OK:
						if(sel.CanRemove())
						{
							sel.Remove();
							return true;
						}
						break;
				}
			}
			return false;
		}

		/// <summary>
		/// Rebuilds the tree from scratch. If a root name is configured, the first item found with
		/// that name becomes the root. Otherwise the root moves down from the document while the
		/// current item has exactly one child, its own template allows at most one occurrence, and
		/// that child has children of its own.
		/// </summary>
		private void InitialiseDocument()
		{
			ClearNodes();

			// Find the parent to display. 
			UserDocumentModelItem parentItem = null;
			if(!string.IsNullOrEmpty(RecordSection.Settings.Root))
			{
				parentItem = FindItem(UserDocument, RecordSection.Settings.Root);
			}

			if(parentItem == null)
			{
				parentItem = UserDocument;
				while(parentItem.Items.Count == 1 && parentItem.TemplateItem.MaxOccurs == 1 && parentItem.Items[0].Items.Count>0)
				{
					parentItem = parentItem.Items[0];
				}
			}
			
			_treeView.Nodes.Add(new UserModelItemNode(parentItem));
			if(_treeView.Nodes.Count > 0)
			{
				_treeView.SelectedNode = _treeView.Nodes[0];
			}
		}

		/// <summary>
		/// Searches depth first, checking an item before its children, and returns the first item
		/// whose Name matches, or null.
		/// </summary>
		private UserDocumentModelItem FindItem(UserDocumentModelItem startAt, string name)
		{
			UserDocumentModelItem candidate = null;
			if(startAt.Name == name)
			{
				candidate = startAt;
			}
			else
			{
				foreach(var item in startAt.Items)
				{
					candidate = FindItem(item, name);
					if(candidate != null)
					{
						break;
					}
				}
			}
			return candidate;

		}

		private void ClearNodes()
		{
			foreach(UserModelItemNode node in _treeView.Nodes)
			{
				node.Dispose();
			}
			_treeView.Nodes.Clear();
		}

		/// <summary>
		/// Checks each node and then its subtree before moving on to the next sibling; returns null
		/// when no node shows the item.
		/// </summary>
		private UserModelItemNode FindNode(TreeNodeCollection nodes, UserDocumentModelItem item)
		{
			UserModelItemNode candidate = null;
			foreach(UserModelItemNode node in nodes)
			{
				if(node.Item == item)
				{
					candidate = node;
				}
				if(candidate == null)
				{
					candidate = FindNode(node.Nodes, item);
				}
				if(candidate != null)
				{
					break;
				}
			}
			return candidate;

		}

		/// <summary>
		/// Passes the tree's mouse-up events on to CustomMouseUpEvent subscribers, with the tree
		/// view as the sender.
		/// </summary>
		private void _treeView_MouseUp(object sender, MouseEventArgs e)
		{
			if(CustomMouseUpEvent != null)
			{
				CustomMouseUpEvent.Invoke(sender, e);
			}
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UserDocumentTreeControl));
			this._treeView = new System.Windows.Forms.TreeView();
			this._imageList = new System.Windows.Forms.ImageList(this.components);
			this.SuspendLayout();
			// 
			// _treeView
			// 
			this._treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._treeView.ImageIndex = 0;
			this._treeView.ImageList = this._imageList;
			this._treeView.Location = new System.Drawing.Point(0, 0);
			this._treeView.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this._treeView.Name = "_treeView";
			this._treeView.SelectedImageIndex = 0;
			this._treeView.Size = new System.Drawing.Size(399, 471);
			this._treeView.TabIndex = 0;
			this._treeView.MouseUp += new System.Windows.Forms.MouseEventHandler(this._treeView_MouseUp);
			// 
			// _imageList
			// 
			this._imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("_imageList.ImageStream")));
			this._imageList.TransparentColor = System.Drawing.Color.Transparent;
			this._imageList.Images.SetKeyName(0, "validation-ok");
			this._imageList.Images.SetKeyName(1, "validation-ok-shallow");
			this._imageList.Images.SetKeyName(2, "validation-failed");
			// 
			// UserDocumentTreeControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._treeView);
			this.Margin = new System.Windows.Forms.Padding(4, 4, 4, 4);
			this.Name = "UserDocumentTreeControl";
			this.Size = new System.Drawing.Size(399, 471);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
