/*
 * Contract for binding one or more UI controls to an action; it is disposable.
 */
using System;
using System.Collections.Generic;

namespace Lorvivo.XmlDataEntry.Framework.Actions
{
	public interface IActionManager:IDisposable
	{
		void RegisterControl(object control, IAction action);
		void RegisterControls(IEnumerable<object> controls, IAction action);
	}
}
