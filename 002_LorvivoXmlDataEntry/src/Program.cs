/*
 * An STA entry point that hands all startup to the shared application controller.
 */
using System;
using System.Windows.Forms;

namespace Lorvivo.XmlDataEntry
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			ApplicationController.Instance.Startup();
		}
	}
}
