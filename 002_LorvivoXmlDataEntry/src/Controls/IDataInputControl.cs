/*
 * Contract for an input control that exposes its value, raw user input, error and height, and
 * raises change events.
 */
using System;

namespace Lorvivo.XmlDataEntry.Controls
{
	public interface IDataInputControl
	{
		event EventHandler ValueUpdated;
		event EventHandler SizeChanged;
		Exception Error { get; }
		object UserInput { get;  }
		object Value {  get;  set;  }
		int Height { get; }
	}
}
