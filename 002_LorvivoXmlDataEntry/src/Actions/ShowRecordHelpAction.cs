/*
 * Executing this action asks the controller to show help, with null as the argument.
 */
using System.Windows.Forms;

namespace Lorvivo.XmlDataEntry.Actions
{
	class ShowRecordHelpAction : ActionBase
	{
		public override void Execute()
		{
			ApplicationController.Instance.ShowHelp(null);
		}
	}
}
