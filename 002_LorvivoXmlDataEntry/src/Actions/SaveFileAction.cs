/*
 * Saves the current user document and is enabled only while that document is dirty. It follows the
 * document manager's document changes and moves its DirtyChanged subscription from the old model
 * item to the new one. When the document's file path names an existing file, it saves there
 * directly; otherwise a save dialog picks the target.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace Lorvivo.XmlDataEntry.Actions
{
	class SaveFileAction : ActionBase
	{
		private UserDocumentModel.UserDocumentModelItem _userDocumentModelItem;

		public SaveFileAction()
		{
			Enabled = false;
			ApplicationController.Instance.DocumentManager.UserDocumentChanged += UserDocumentChanged;
		}

		public override void Execute()
		{
			var filepath = ApplicationController.Instance.DocumentManager.Filepath;
			// A path whose file no longer exists is handled like an unsaved document, so the
			// dialog opens with the old file name filled in.
			if(string.IsNullOrEmpty(filepath) || !File.Exists(filepath))
			{
				using(var saveDialog = new SaveFileDialog())
				{
					if(string.IsNullOrEmpty(saveDialog.InitialDirectory))
					{
						saveDialog.InitialDirectory = ApplicationController.Instance.UserDocumentsDirectory;
					}
					saveDialog.FileName = Path.GetFileName(filepath);
					saveDialog.Filter = "Xml files (*.xml)|*.xml|All files (*.*)|*.*";
					// Choosing an existing file asks before overwriting it.
					saveDialog.OverwritePrompt = true;
					var dialogResult = saveDialog.ShowDialog();
					if(dialogResult == DialogResult.OK)
					{
						ApplicationController.Instance.SaveUserDocument(saveDialog.FileName);
					}
				}
			}
			else
			{
				ApplicationController.Instance.SaveUserDocument(ApplicationController.Instance.DocumentManager.Filepath);
			}
		}

		void UserDocumentChanged(object sender, EventArgs e)
		{
			// Unsubscribing from the replaced item stops it from toggling this action later, and
			// lets this action stop referencing it.
			if(_userDocumentModelItem != null)
			{
				_userDocumentModelItem.DirtyChanged -= DirtyChanged;
			}
			_userDocumentModelItem = ApplicationController.Instance.DocumentManager.UserDocumentModel;
			if(_userDocumentModelItem != null)
			{
				_userDocumentModelItem.DirtyChanged += DirtyChanged;
			}
		}

		private void DirtyChanged(object sender, EventArgs e)
		{
			// Reads the item that is currently tracked, so only the current document's dirty state
			// drives Enabled.
			Enabled = _userDocumentModelItem.Dirty;
		}
	}
}
