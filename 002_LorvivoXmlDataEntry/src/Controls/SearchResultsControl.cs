/*
 * Lists search results, one row per hit, with the parent item's label as the scope and the hit's
 * label and value as the result. Selecting a row makes the application controller select that item
 * with false as the second argument; a double-click or the Enter key passes true. SearchNext and
 * SearchPrevious move the selection around the list in a cycle, and every move reaches the
 * controller through the same selection handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Controls
{
	public class SearchResultsControl : UserControl
	{
		private IContainer components;
		private ListView _listView;
		/// <summary>
		/// Holds the list last assigned through Results; the rows are rebuilt from it on each
		/// assignment.
		/// </summary>
		private List<SearchResult> _results;
		private ColumnHeader columnHeader1;
		private ColumnHeader columnHeader2;
		private Label _searchResultsLabel;

		public SearchResultsControl()
		{
			InitializeComponent();
			_listView.SelectedIndexChanged += SelectedIndexChanged;
			_listView.DoubleClick += DoubleClicked;
			_listView.KeyDown += ListViewKeyDown;
		}

		#region Listview

		private void ListViewKeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyCode == Keys.Return)
			{
				if(_listView.SelectedItems.Count == 1)
				{
					var selectedResult = (SearchResultItem)_listView.SelectedItems[0];
					ApplicationController.Instance.Select(selectedResult.Result.Item, true);
				}
				// Enter is marked handled and its key press suppressed even when no row is
				// selected.
				e.Handled = e.SuppressKeyPress = true;
			}			
		}

		private void DoubleClicked(object sender, EventArgs e)
		{
			if(_listView.SelectedItems.Count == 1)
			{
				var selectedResult = (SearchResultItem)_listView.SelectedItems[0];
				ApplicationController.Instance.Select(selectedResult.Result.Item, true);
			}
		}

		private void SelectedIndexChanged(object sender, EventArgs e)
		{
			// When the selection moves, the list view fires once with nothing selected, and that
			// call is ignored here; only the call that selects the new row reaches the controller.
			if(_listView.SelectedItems.Count == 1)
			{
				var selectedResult = (SearchResultItem)_listView.SelectedItems[0];
				ApplicationController.Instance.Select(selectedResult.Result.Item, false);
			}
		}

		#endregion

		#region Search Results

		public List<SearchResult> Results
		{
			get { return _results; }
			// There is no equality check, so assigning the same list again still rebuilds the
			// rows.
			set { 
				_results = value;
				OnSearchResultsChanged();
			}
		}

		private void OnSearchResultsChanged()
		{
			_listView.Items.Clear();
			if(_results != null && _results.Count > 0)
			{
				foreach(var result in _results)
				{
					var item = new SearchResultItem(result);
					_listView.Items.Add(item);
				}
				// Columns are sized to their content only when there are rows to measure.
				_listView.AutoResizeColumns(ColumnHeaderAutoResizeStyle.ColumnContent);
				_searchResultsLabel.Text = string.Format("{0} search results", _results.Count);
			}
			else
			{
				_searchResultsLabel.Text = "No search results";
			}
		}

		/// <summary>
		/// Moves forward and wraps around: with 3 items and index 2 selected, the next is index 0.
		/// With no selection it picks the first, and with no results it does nothing. Setting
		/// Selected raises SelectedIndexChanged, which forwards the item to the controller.
		/// </summary>
		public void SearchNext()
		{
			if(_listView.Items.Count == 0)
			{
				return;
			}
			if(_listView.SelectedItems.Count == 0)
			{
				_listView.Items[0].Selected = true;
				return;
			}

			var index = _listView.SelectedIndices[0]+1;
			if(index < _listView.Items.Count)
			{
				_listView.Items[index].Selected = true;
			}
			else
			{
				_listView.Items[0].Selected = true;
			}
		}

		/// <summary>
		/// Works like SearchNext in the other direction. With 3 items and index 0 selected, the
		/// next is index 2; with no selection it picks the last item, and with no results it does
		/// nothing.
		/// </summary>
		public void SearchPrevious()
		{
			
			if(_listView.Items.Count == 0)
			{
				return;
			}
			if(_listView.SelectedItems.Count == 0)
			{
				_listView.Items[_listView.Items.Count-1].Selected = true;
				return;
			}

			var index = _listView.SelectedIndices[0] - 1;
			if(index > -1)
				_listView.Items[index].Selected = true;
			else
				_listView.Items[_listView.Items.Count-1].Selected = true;
		}

		#endregion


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
			this._searchResultsLabel = new System.Windows.Forms.Label();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
			this.SuspendLayout();
			// 
			// _listView
			// 
			this._listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
			this._listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this._listView.FullRowSelect = true;
			this._listView.HideSelection = false;
			this._listView.Location = new System.Drawing.Point(0, 24);
			this._listView.MultiSelect = false;
			this._listView.Name = "_listView";
			this._listView.Size = new System.Drawing.Size(224, 190);
			this._listView.TabIndex = 0;
			this._listView.UseCompatibleStateImageBehavior = false;
			this._listView.View = System.Windows.Forms.View.Details;
			// 
			// _searchResultsLabel
			// 
			this._searchResultsLabel.Dock = System.Windows.Forms.DockStyle.Top;
			this._searchResultsLabel.Location = new System.Drawing.Point(0, 0);
			this._searchResultsLabel.Name = "_searchResultsLabel";
			this._searchResultsLabel.Size = new System.Drawing.Size(224, 24);
			this._searchResultsLabel.TabIndex = 1;
			this._searchResultsLabel.Text = "Search results ...";
			this._searchResultsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// columnHeader1
			// 
			this.columnHeader1.Text = "Scope";
			// 
			// columnHeader2
			// 
			this.columnHeader2.Text = "Result";
			// 
			// SearchResultsControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this._listView);
			this.Controls.Add(this._searchResultsLabel);
			this.Name = "SearchResultsControl";
			this.Size = new System.Drawing.Size(224, 214);
			this.ResumeLayout(false);

		}
		#endregion
	}

	/// <summary>
	/// A list row that keeps its search result, so the handlers above can get back the document
	/// item behind the row.
	/// </summary>
	internal class SearchResultItem: ListViewItem
	{
		private readonly SearchResult _result;

		public SearchResultItem(SearchResult result)
		{
			_result = result;
			Text = _result.Item.Parent.Label;
			// The result column reads "Label: Value", for example an item labelled Name with value
			// Smith shows "Name: Smith".
			SubItems.Add(string.Format("{0}: {1}", _result.Item.Label, _result.Item.Value));
		}

		public SearchResult Result 
		{
			get { return _result; }
		}

	}

}
