/*
 * Lets the user pick an XML file and hands the chosen path to the controller to open. Like the
 * find action, it starts disabled and is enabled only while the document manager holds a user
 * document.
 */
using System;
using System.Windows.Forms;

namespace Lorvivo.XmlDataEntry.Actions
{
	class OpenFileAction : ActionBase
	{
		public OpenFileAction()
		{
			Enabled = false;
			ApplicationController.Instance.DocumentManager.UserDocumentChanged += UserDocumentChanged;
		}

		public override void Execute()
		{
			using(var openDialog = new OpenFileDialog())
			{
				// A newly created dialog has no initial directory, so it opens in the controller's
				// user documents folder.
				if(string.IsNullOrEmpty(openDialog.InitialDirectory))
				{
					openDialog.InitialDirectory = ApplicationController.Instance.UserDocumentsDirectory;
				}
				openDialog.Filter = "Xml files (*.xml)|*.xml|All files (*.*)|*.*";
				var openResult = openDialog.ShowDialog();
				// Cancelling the dialog leaves the current document as it is.
				if(openResult == DialogResult.OK)
				{
					ApplicationController.Instance.OpenUserDocument(openDialog.FileName);
				}
			}
		}

		private void UserDocumentChanged(object sender, EventArgs e)
		{
			Enabled = ApplicationController.Instance.DocumentManager.UserDocumentModel != null;
		}
	}
}
