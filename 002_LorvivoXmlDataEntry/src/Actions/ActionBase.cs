/*
 * Base for UI actions: it starts enabled, and raises EnabledChanged only when Enabled really
 * changes, so a listener sees each switch once.
 */
using System;
using Lorvivo.XmlDataEntry.Framework.Actions;

namespace Lorvivo.XmlDataEntry.Actions
{
	abstract class ActionBase : IAction
	{
		private bool _enabled;

		protected ActionBase()
		{
			_enabled = true;
		}

		public abstract void Execute();

		public bool Enabled
		{
			get { return _enabled; }
			set
			{
				if(value != _enabled)
				{
					_enabled = value;
					OnEnabledChanged();
				}
			}
		}

		public event EventHandler EnabledChanged;

		protected void OnEnabledChanged()
		{
			// The handler is copied to a local first, so the null check and the call use the same
			// delegate.
			var handler = EnabledChanged;
			if(handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
