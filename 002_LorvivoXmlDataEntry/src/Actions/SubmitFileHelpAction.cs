/*
 * Executing this action asks the controller to show the submission page.
 */
using System.Windows.Forms;

namespace Lorvivo.XmlDataEntry.Actions
{
	class SubmitFileHelpAction : ActionBase
	{
		public override void Execute()
		{
			ApplicationController.Instance.ShowSubmisionPage();
		}
	}
}
