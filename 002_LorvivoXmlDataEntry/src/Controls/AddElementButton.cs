/*
 * A link label that adds one child item of a given template under a given parent item. It shows
 * the template's display name and hands the work to the application controller when clicked.
 */
using System.Windows.Forms;
using Lorvivo.XmlDataEntry.TemplateModel;
using Lorvivo.XmlDataEntry.UserDocumentModel;

namespace Lorvivo.XmlDataEntry.Controls
{
    internal sealed class AddElementButton : LinkLabel
    {
        readonly UserDocumentModelItem _parentItem;
        readonly ITemplateModelItem _templateModelItem;

        public AddElementButton(UserDocumentModelItem parentItem, ITemplateModelItem templateModelItem)
        {
            AutoSize = true;
            _parentItem = parentItem;
            _templateModelItem = templateModelItem;
            Text = string.Format("Add a new {0}", _templateModelItem.DisplayName);
        }

        protected override void OnLinkClicked(LinkLabelLinkClickedEventArgs e)
        {
            // Adding comes first, so LinkClicked handlers run after the item exists.
            ApplicationController.Instance.AddItem(_parentItem, _templateModelItem);
            base.OnLinkClicked(e);
        }
    }
}
