/*
 * Runs the controller's search-next step; it starts disabled and is enabled only while the
 * document manager holds a user document.
 */
using System;

namespace Lorvivo.XmlDataEntry.Actions
{
	class FindAction : ActionBase
	{
		public FindAction()
		{
			Enabled = false;
			ApplicationController.Instance.DocumentManager.UserDocumentChanged += UserDocumentChanged;
		}

		public override void Execute()
		{
			ApplicationController.Instance.SearchNext();
		}

		void UserDocumentChanged(object sender, EventArgs e)
		{
			Enabled = ApplicationController.Instance.DocumentManager.UserDocumentModel != null;
		}

	}
}
