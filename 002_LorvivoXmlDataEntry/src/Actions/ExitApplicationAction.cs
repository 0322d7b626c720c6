/*
 * Executing this action asks the application controller to shut the application down.
 */
using System.Windows.Forms;

namespace Lorvivo.XmlDataEntry.Actions
{
	class ExitApplicationAction : ActionBase
	{
		public override void Execute()
		{
			ApplicationController.Instance.Shutdown();
		}
	}
}
