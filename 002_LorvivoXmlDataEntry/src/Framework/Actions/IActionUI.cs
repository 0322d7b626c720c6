/*
 * Internal contract for a disposable UI element whose enabled state can be read and set.
 */
using System;

namespace Lorvivo.XmlDataEntry.Framework.Actions
{
	internal interface IActionUI:IDisposable
	{
		bool Enabled { get; set; }
	}
}
