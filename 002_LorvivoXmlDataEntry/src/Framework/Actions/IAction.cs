/*
 * Contract for a runnable command that can be switched on or off and announces each switch.
 */
using System;

namespace Lorvivo.XmlDataEntry.Framework.Actions
{
	public interface IAction
  	{
		void Execute();
		bool Enabled { get; set; }
		event EventHandler EnabledChanged;
  	}
}
